using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Platform.Droid;
using System.Windows.Input;

namespace Zenvimex.Play.Droid
{
  public class CatalogListViewHolderSelector : IPhxViewHolderSelector
  {
    public RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext,
      params ICommand[] commands)
    {
      if (viewType == (int)CarouselViewType.Empty)
        return new PhxEmptyViewHolder(view, itemBindingContext);

      // Non-empty items need both commands: index 0 is click and 1 is long click, so fewer than
      // two commands throws.
      return new CarouselViewHolder(view, itemBindingContext) {Click = commands[0], LongClick = commands[1]};
    }
  }
}
