/*
 * Pin pad command kinds: input, backspace, clear and action; INPUT is the default value.
 */
namespace Zenvimex.Core
{
	public enum PinPadCommandType
	{
		INPUT,
		BACKSPACE,
		CLEAR,
		ACTION
	}
}
