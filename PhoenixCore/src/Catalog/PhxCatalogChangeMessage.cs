namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogChangeMessage
    {
    }
}
