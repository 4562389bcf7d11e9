using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A template selector that decides by items of <typeparamref name="TItem"/> (other items count
    /// as null) and can give an item's view a fixed id, so focus rules can name it.
    /// </summary>
    public abstract class PhxTemplateSelector<TItem> : MvxTemplateSelector<TItem>, IPhxTemplateSelector
        where TItem : class
    {
        /// <summary>
        /// The id for the item's view; <see cref="View.NoId"/> leaves the template's own.
        /// </summary>
        public int GetItemId(object forItemObject)
        {
            return SelectItemId(forItemObject as TItem);
        }

        protected virtual int SelectItemId(TItem forItemObject)
        {
            return View.NoId;
        }
    }

    /// <summary>
    /// One view type (0) for every item, whose layout is <see cref="MvxTemplateSelector{TItem}.ItemTemplateId"/>.
    /// </summary>
    public class PhxSimpleTemplateSelector : PhxTemplateSelector<object>
    {
        public PhxSimpleTemplateSelector(int itemTemplateId)
        {
            ItemTemplateId = itemTemplateId;
        }

        public override int GetItemLayoutId(int fromViewType)
        {
            return ItemTemplateId;
        }

        protected override int SelectItemViewType(object forItemObject)
        {
            return 0;
        }
    }
}
