using Phoenix.Core;

namespace Zenvimex.Core
{
	/// <summary>
	/// Player controls that can be placed in a UI region.
	/// </summary>
	public enum PlayerControlType
	{
		FixedSpace,
		FlexibleSpace,
		VolumeControl,
		Zoom,
		Title,
		Close,
		ProgressBar,
		FullscreenToggle,
		PlayPause,
		SlateText,
		MenuToolbar,
		ClosedCaptionBtn,
		AirplayControl,
		NextEpisodeButton,
		ClickthroughPrompt
	}
}
