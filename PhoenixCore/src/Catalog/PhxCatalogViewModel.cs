namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogViewModel<T1, T2>
    {
        protected virtual void ExecuteMetaCommand(PhxCatalogItemMetaCommandArgs args)
        {
            throw new System.NotImplementedException();
        }
        protected virtual void ExecuteCatalogMetaCommand(PhxCatalogMeta meta)
        {
            throw new System.NotImplementedException();
        }
        protected virtual void ExecuteSelectCommand(T2 item)
        {
            throw new System.NotImplementedException();
        }
        public virtual void UpdateTriggered(PhxCatalogChangeReason reason, object context)
        {
            throw new System.NotImplementedException();
        }
    }
}
