/*
 * Turns an ImageInfo into a PhxImageViewInfo for display. It fills in local-file placeholder and
 * failure images. It lowers the pixel scale when the memory profiler reports a DEMOTED profile.
 */
using Zenvimex.Core;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public static class PhxImageViewInfoExtensions
	{
		/// <summary>
		/// The float literal 0.8f widened to double is about 0.8000000119, not exactly 0.8.
		/// </summary>
		const double DEMOTION_SCALE_VALUE = 0.8f;

        public static PhxImageViewInfo CreateImage (this ImageInfo image, string localPlaceholder, string localFailurePlaceholder) {
            // Uses the ORIGINAL aspect type by default.
            return CreateImage(image, localPlaceholder, localFailurePlaceholder, ImageAspectType.ORIGINAL);
		}

        public static PhxImageViewInfo CreateImage(this ImageInfo image, string localPlaceholder, string localFailurePlaceholder, ImageAspectType imageAspectType) {
            // True only when the current profile is DEMOTED. That case selects the reduced pixel
            // scale.
            var memProfile = Mvx.Resolve<IPhxMemoryProfiler>().GetMemoryProfile() == MemoryProfile.DEMOTED;
			// A null image gives an empty source and an empty URL. Both placeholders are still
			// set, so the view falls back to the local files.
			var imageData = new PhxImageViewInfo
			{ 
                ImageSource = image == null ? new ZenvimexImageSource() : image.ImageSource,
                ImageUrl = image != null ? image.ImageUrl: "",
                PixelScale = memProfile ? DEMOTION_SCALE_VALUE : 1f,
                Placeholder = new ImageInfo { ImageSource = new ZenvimexImageSource(ZenvimexImageSourceType.LOCAL_FILE), ImageUrl = localPlaceholder },
				FailedPlaceHolder = new ImageInfo { ImageSource = new ZenvimexImageSource(ZenvimexImageSourceType.LOCAL_FILE), ImageUrl = localFailurePlaceholder },
				AspectType = imageAspectType
			};
			return imageData;
		}
    }
}
