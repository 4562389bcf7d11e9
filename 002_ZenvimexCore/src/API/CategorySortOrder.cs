/*
 * Sort orders for a category tree request, taken by ITreeRequest.SortedBy.
 */
namespace Zenvimex.Core.API
{
    public enum CategorySortOrder
    {
        LATEST,
        POPULAR,
        NONE,
        TITLE
    }
}
