using Zenvimex.API.Authentication;
namespace Zenvimex.Core
{
    public class AgePreferenceFilter : FilterBase, IAgePreferenceFilter
    {
        public AgePreferenceFilter(IZenvimexAuthenticationSession authSession) : base(authSession)
        {}


        /// <summary>Indicates whether or not the provided viewModel's represented asset should be retained based on the current state.</summary>
        public bool ShouldBeRetained<T>(T viewModel)
        {
            // Keeps non-tiles, tiles with no asset, and all tiles when no age preference is set;
            // otherwise the asset decides.
            CarouselTileViewModel tileVm = viewModel as CarouselTileViewModel;
            if (tileVm == null)
            {
                return true;
            }

            return (!_authenticationSession.IsAgePreferenceSet || tileVm.Asset == null || tileVm.Asset.VerifyAgePreferenceForAsset(_authenticationSession));
        }
    }
}
