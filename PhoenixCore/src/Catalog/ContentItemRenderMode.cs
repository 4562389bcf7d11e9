namespace Phoenix.Core
{
    public enum ContentItemRenderMode
    {
    }
}
