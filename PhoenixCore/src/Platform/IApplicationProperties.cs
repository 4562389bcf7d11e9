namespace Phoenix.Core
{
    public interface IApplicationProperties
    {
    }
}
