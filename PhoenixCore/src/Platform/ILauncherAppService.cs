namespace Phoenix.Core
{
    public interface ILauncherAppService
    {
    }
}
