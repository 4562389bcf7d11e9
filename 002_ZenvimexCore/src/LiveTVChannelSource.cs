namespace Zenvimex.Core
{
	/// <summary>
	/// Explicit values, so stored numbers stay stable.
	/// </summary>
	public enum LiveTVChannelSource
	{
		IP = 0,
		TERRESTRIAL = 1,
		// The TV box's name for a channel of its tuner.
		DTV = TERRESTRIAL,
		// The TV app's names: channels streamed over the internet, and the tuner's (which show a number).
		IPTV = IP,
		Zappn = TERRESTRIAL
	}
}
