/*
 * Converts download items to carousel tile view models by inheriting all behaviour from the asset
 * converter base; the constructor only forwards platform and app properties.
 */
using Zenvimex.Core.Interfaces;
using Phoenix.Core;

using Zenvimex.Core.Services;

namespace Zenvimex.Core
{
    public class DownloadItemToCarouselTileViewModelConverterBase : AssetBaseToCarouselTileViewModelConverterBase
    {
        public DownloadItemToCarouselTileViewModelConverterBase(IPlatformProperties platformProperties, IApplicationProperties appProperties) : base(platformProperties, appProperties)
        {
        }
    }
}
