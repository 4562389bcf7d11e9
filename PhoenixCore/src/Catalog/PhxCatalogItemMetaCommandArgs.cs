namespace Phoenix.Core.Carousels
{
    public class PhxCatalogItemMetaCommandArgs
    {
    }
}
