namespace Zenvimex.Core
{
	/// <summary>
	/// UNDEFINED is the default value.
	/// </summary>
	public enum PlayerWindowedState
	{
		UNDEFINED,
		EMBEDDED,
		FULLSCREEN,

		// The names the Go app's views use.
		Windowed = EMBEDDED,
		Fullscreen = FULLSCREEN
	}
}
