using System.Windows.Input;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The Anytime screen's category tabs (the category tree's menu): each tab carries its filter's
    /// identifier as its tag, which the filter popup drops down from; a tab whose filter is a group
    /// of options to pick (ShowSuboptionSelection) runs FilterGroupClick, any other ItemClick.
    /// </summary>
    public class AnytimeTabsRecyclerView : MvxRecyclerView
    {
        public AnytimeTabsRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs, 0, new TabsAdapter())
        {
        }

        public ICommand FilterGroupClick
        {
            get { return ((TabsAdapter)Adapter).FilterGroupClick; }
            set { ((TabsAdapter)Adapter).FilterGroupClick = value; }
        }

        class TabsAdapter : MvxRecyclerAdapter
        {
            public ICommand FilterGroupClick { get; set; }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = (MvxRecyclerViewHolder)base.OnCreateViewHolder(parent, viewType);
                holder.Click = new MvxCommand<Selection<string>>(tab => (tab.ShowSuboptionSelection ? FilterGroupClick : ItemClick)?.Execute(tab));
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                base.OnBindViewHolder(holder, position);
                holder.ItemView.Tag = new Java.Lang.String((GetItem(position) as Selection<string>)?.Identifier ?? string.Empty);
            }
        }
    }
}
