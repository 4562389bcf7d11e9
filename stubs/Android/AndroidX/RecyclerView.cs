// Stand-in for Xamarin's AndroidX RecyclerView (AndroidX.RecyclerView.Widget), the newer name of the
// support library's RecyclerView: the same widget, so it derives from it and shares its nested types
// (ViewHolder, Adapter, LayoutManager, …).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : Android.Support.V7.Widget.RecyclerView
    {
        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
