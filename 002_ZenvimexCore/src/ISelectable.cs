/*
 * Gives an item a selected flag that can be read and written.
 */
namespace Zenvimex.Core
{
	public interface ISelectable
	{
		bool Selected { get; set; }
	}
}
