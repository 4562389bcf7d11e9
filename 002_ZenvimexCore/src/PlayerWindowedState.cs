namespace Zenvimex.Core
{
	/// <summary>
	/// UNDEFINED is the default value.
	/// </summary>
	public enum PlayerWindowedState
	{
		UNDEFINED,
		EMBEDDED,
		FULLSCREEN
	}
}
