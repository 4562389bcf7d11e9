namespace Phoenix.Core
{
    public partial interface ILauncherAppService
    {
    }
}
