/*
 * Filters carousel tiles for a signed-in user, hiding assets that carry any free state. Anything
 * that is not a tile, has no asset, or is viewed while signed out is always retained.
 */
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    public class FreeAssetsForLoggedInUserFilter : FilterBase, IFreeAssetsForLoggedInUserFilter
    {
        public FreeAssetsForLoggedInUserFilter(IZenvimexAuthenticationSession authenticationSession) : base(authenticationSession)
        {
        }

        public bool ShouldBeRetained<T>(T viewModel)
        {
            var tileVm = viewModel as CarouselTileViewModel;
            if (tileVm == null)
            {
                return true;
            }

            if (tileVm.Asset == null)
            {
                return true;
            }

            // Signed-out users keep free assets.
            if (!_authenticationSession.IsAuthenticated)
            {
                return true;
            }

            // To pass, the free state for the asset must be NONE.
            return tileVm.Asset.FreeAssetState == AssetFreeState.NONE;
        }
    }
}
