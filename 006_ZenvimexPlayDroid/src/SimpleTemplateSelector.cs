/*
 * Template selector that gives every item the layout id passed to its constructor, with a single
 * view type of 0 and an item id of -1.
 */
using Phoenix.Droid;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class SimpleTemplateSelector : IPhxTemplateSelector
    {
        private int _layoutId = -1;

        public SimpleTemplateSelector(int layoutId)
        {
            _layoutId = layoutId;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return _layoutId;
        }

        public int GetItemViewType(object forItemObject)
        {
            return 0;
        }

        public int GetItemId(object forItemObject)
        {
            return -1;
        }
    }
}
