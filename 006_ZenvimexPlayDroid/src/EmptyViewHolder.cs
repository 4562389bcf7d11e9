/*
 * Provides a view holder that adds no behavior to its MvxRecyclerViewHolder base, only passing the
 * item view and binding context through.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;

using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class EmptyViewHolder : MvxRecyclerViewHolder
    {
        public EmptyViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
        }
    }
}
