namespace Phoenix.Core
{
    public interface IAppCopySetter
    {
    }
}
