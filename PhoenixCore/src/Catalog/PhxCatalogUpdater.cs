namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogUpdater
    {
        public virtual void Finish()
        {
            throw new System.NotImplementedException();
        }
    }
}
