namespace Phoenix.Core
{
    public interface ISetupBundle
    {
    }
}
