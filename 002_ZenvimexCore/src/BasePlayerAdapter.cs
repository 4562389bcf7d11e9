/*
 * Holds an empty player adapter with no state and no behaviour.
 */
namespace Zenvimex.Core
{
	public class BasePlayerAdapter
	{
		public BasePlayerAdapter()
		{
		}
	}
}
