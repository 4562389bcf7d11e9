namespace Phoenix.Core
{
    public enum OSEnvironment
    {
    }
}
