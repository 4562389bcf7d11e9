namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// A tile action (play, details ...) passed from the tile to the catalog that holds it.
    /// </summary>
    public partial class PhxCatalogItemMetaCommandArgs
    {
        public PhxCatalogItemMetaCommandArgs(IPhxCatalogItemViewModel sender, PhxCatalogItemMeta meta)
        {
            Sender = sender;
            Meta = meta;
        }

        /// <summary>
        /// The tile the action was taken on.
        /// </summary>
        public IPhxCatalogItemViewModel Sender { get; private set; }

        public PhxCatalogItemMeta Meta { get; private set; }
    }
}
