/*
 * Header row holder whose two entry areas each run the Click command on one child of the bound
 * ContentItem, while clicks on the whole row do nothing.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Support.V7.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core.Carousels;
using Zenvimex.Core.Carousels;
using System.Windows.Input;

using MvvmCross.Binding.Droid.Views;
using Android.Widget;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class IndexedItemHeaderMvxViewHolder : MvxRecyclerViewHolder
    {
        public IndexedItemHeaderMvxViewHolder() : base(null, null)
        {
        }

        public IndexedItemHeaderMvxViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            LinearLayout entryContainer1 = itemView.FindViewById<LinearLayout>(Resource.Id.entryCnt1);
            LinearLayout entryContainer2 = itemView.FindViewById<LinearLayout>(Resource.Id.entryCnt2);

            // The first area acts on child 0 and the second on child 1; an area missing from the
            // layout gets no handler.
            if (entryContainer1 != null)
                entryContainer1.Click += (object sender, EventArgs args) => ExecuteChildCommandOnItem(Click, 0);
            if (entryContainer2 != null)
                entryContainer2.Click += (object sender, EventArgs args) => ExecuteChildCommandOnItem(Click, 1);
        }

        /// <summary>
        /// Click is read when the tap happens, so commands set after construction still apply. A
        /// null command, a null child, a child with no text or a refused CanExecute ends the call
        /// quietly.
        /// </summary>
        private void ExecuteChildCommandOnItem(ICommand command, int pos)
        {
            if (command == null)
                return;

            ContentItem item = (this.DataContext as ContentItem).Children[pos];

            if ((item == null) || string.IsNullOrEmpty(item.Text1))
                return;

            if (!command.CanExecute(item))
                return;
            command.Execute(item);
        }

        protected override void ExecuteCommandOnItem(ICommand command)
        {

        }
    }
}
