/*
 * A struct, copied on assignment, that carries playback session data: resume completion, asset,
 * pin-entered flag, config response, carousel filter, player bundle, and start-muted and passive
 * flags.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public struct PlaybackSessionData
	{
		public double ResumeCompletion;
		public AssetBase Asset;
		public bool WasPinEntered;
		public PlaybackConfigResponse ConfigResponse;
		public ICarouselTileViewModelFilterSelection FilterSelection;
		public OBSAFEN.Core.IXSUPlayerBundle PlayerBundle;
		public bool StartMuted;
		public bool PassiveMode;
	}
}
