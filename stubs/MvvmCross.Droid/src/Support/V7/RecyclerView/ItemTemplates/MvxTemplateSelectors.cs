// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates): template selectors,
// which give a recycler adapter each item's view type and each view type's layout.
namespace MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates
{
    public interface IMvxTemplateSelector
    {
        /// <summary>The layout of the selector's default template.</summary>
        int ItemTemplateId { get; set; }

        int GetItemViewType(object forItemObject);

        int GetItemLayoutId(int fromViewType);
    }

    /// <summary>One view type (0) whose layout is <see cref="ItemTemplateId"/>.</summary>
    public class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public MvxDefaultTemplateSelector()
        {
        }

        public MvxDefaultTemplateSelector(int itemTemplateId)
        {
            ItemTemplateId = itemTemplateId;
        }

        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject)
        {
            return 0;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return ItemTemplateId;
        }
    }

    /// <summary>A selector that decides by items of <typeparamref name="TItem"/> (other items count as null).</summary>
    public abstract class MvxTemplateSelector<TItem> : IMvxTemplateSelector
        where TItem : class
    {
        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject)
        {
            return SelectItemViewType(forItemObject as TItem);
        }

        public abstract int GetItemLayoutId(int fromViewType);

        protected abstract int SelectItemViewType(TItem forItemObject);
    }
}
