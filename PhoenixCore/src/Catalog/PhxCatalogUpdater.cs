namespace Phoenix.Core.Carousels
{
    public class PhxCatalogUpdater
    {
        public virtual void Finish()
        {
            throw new System.NotImplementedException();
        }
    }
}
