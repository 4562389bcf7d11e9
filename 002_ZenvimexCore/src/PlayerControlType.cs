/*
 * Player control kinds, numbered zero to fourteen in declaration order. The later names are
 * aliases that share those values, so a switch cannot list an alias and its original together, and
 * ToString on such a value may return either name.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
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
		ClickthroughPrompt,

		// The names the Go app's player view uses.
		VolumeBar = VolumeControl,
		CloseButton = Close,
		TitleLabel = Title,
		PlayPauseButton = PlayPause,
		MessageSlate = SlateText,
		ClickthroughButton = ClickthroughPrompt,
		ToolbarButton = MenuToolbar,
		ToggleFullscreenButtonForBottomBarButtons = FullscreenToggle,
		ToggleClosedCaptionsButton = ClosedCaptionBtn
	}
}
