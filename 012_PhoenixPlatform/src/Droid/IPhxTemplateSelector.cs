/*
 * Extends the MvvmCross template selector with a lookup of an integer id for each item.
 */
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Phoenix.Platform.Droid
{
    public interface IPhxTemplateSelector : IMvxTemplateSelector
    {
        int GetItemId(object forItemObject);
    }
}
