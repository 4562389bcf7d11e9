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
		CLICKTHROUGH_OVERLAY
	}
}
