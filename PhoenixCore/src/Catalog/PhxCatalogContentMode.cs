namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Whether a row's content is fixed once loaded (STATIC) or changes while shown (DYNAMIC).
    /// </summary>
    public enum PhxCatalogContentMode
    {
        STATIC,
        DYNAMIC
    }
}
