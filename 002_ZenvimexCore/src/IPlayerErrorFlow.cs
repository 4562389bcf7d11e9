/*
 * Asset flow worker that takes a playback config response through a chainable setter.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface IPlayerErrorFlow : IAssetFlowWorker
	{
		IPlayerErrorFlow WithPlaybackConfigResponse(PlaybackConfigResponse response);
	}
}
