namespace Phoenix.Core
{
    public interface ISettings
    {
    }
}
