using Phoenix.Core;

namespace Zenvimex.Core
{
	/// <summary>
	/// Error flow built from the playback config response that failed.
	/// </summary>
	public interface IPlayerErrorFlow : IFlowWorker
	{
		IPlayerErrorFlow WithPlaybackConfigResponse(PlaybackConfigResponse response);
	}
}
