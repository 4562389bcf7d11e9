/*
 * A chainable data request: each setter returns ITreeRequest, so root node, filter, sort order and
 * show-all can be set in one expression.
 */
using Phoenix.Core;

namespace Zenvimex.Core.API
{
	public interface ITreeRequest : IDataRequest
	{
		ITreeRequest WithRootNode(string rootNode);
		ITreeRequest WithFilter(string filterId);
		ITreeRequest SortedBy(CategorySortOrder order);
		ITreeRequest WithShowAll(bool showall);
	}
}
