/*
 * Options for a media request. Every flag and EntitlementBypass is nullable, so null is a third
 * value distinct from false. As a struct, it is copied on assignment.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public struct MediaOptions
	{
		public bool? ResumePlayback;
		public bool? PresentFullscreen;
		public bool? PerformConfigRequest;
		public bool? FailAndDeferAuth;
		public bool? UseDownloadedContent;
        public bool? OfflineSupport;
        public EntitlementType? EntitlementBypass;
		public ICarouselTileViewModelFilterSelection CarouselFilter;
	}
}
