namespace Phoenix.Core
{
    public interface INativeApplicationLifecycle
    {
    }
}
