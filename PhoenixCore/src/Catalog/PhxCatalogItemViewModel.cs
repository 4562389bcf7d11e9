namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogItemViewModel
    {
        protected virtual void OnDisplayAttributesChanged(PhxCatalogDisplayAttributes displayAttributes)
        {
            throw new System.NotImplementedException();
        }
        protected virtual void ExecuteMetaCommand(PhxCatalogItemMeta meta)
        {
            throw new System.NotImplementedException();
        }
    }
}
