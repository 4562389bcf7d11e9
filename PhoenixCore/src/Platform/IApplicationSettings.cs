namespace Phoenix.Core
{
    public interface IApplicationSettings
    {
    }
}
