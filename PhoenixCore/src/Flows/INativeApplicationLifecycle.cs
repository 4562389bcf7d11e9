namespace Phoenix.Core
{
    public partial interface INativeApplicationLifecycle
    {
    }
}
