/*
 * Catalog tile view model that exposes its asset as AssetBase and adds a bindable content type.
 */
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class CatalogItemViewModel : PhxCatalogItemViewModel
    {
        private ContentItemType _contentType;

        public ContentItemType ContentType
        {
            get => _contentType;
            set => this.SetProperty(ref _contentType, value);
        }

        /// <summary>
        /// Hides the base Asset and yields null when the underlying asset is not an AssetBase.
        /// </summary>
        public AssetBase Asset => base.Asset as AssetBase;

        public virtual AssetBase AssetBase => Asset;

        public CatalogItemViewModel(AssetBase asset) : base(asset)
        {
        }
    }
}
