namespace Phoenix.Core
{
    public interface IConfigSettings
    {
    }
}
