namespace Phoenix.Core
{
    public interface ILoginSettings
    {
    }
}
