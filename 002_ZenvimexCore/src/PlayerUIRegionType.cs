namespace Zenvimex.Core
{
	/// <summary>
	/// Player screen areas that controls are assigned to.
	/// </summary>
	public enum PlayerUIRegionType
	{
		TOP_BAR,
		CENTER_BAR,
		CENTER_HUD,
		BOTTOM_BAR,
		MESSAGE_OVERLAY,
		CLICKTHROUGH_OVERLAY,

		// The names the Go app's player view uses; SuperContainer is the player view itself.
		TopBar = TOP_BAR,
		CenterHUD = CENTER_HUD,
		BottomBar = BOTTOM_BAR,
		Clickthrough = CLICKTHROUGH_OVERLAY,
		SuperContainer,
		TopSide,
		RightBar
	}
}
