using System;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The holder of a catalog tile: its view is bound to the tile, and grows by the focus scale
    /// while it has the focus or is told to keep its focused look. A scale of 0 or less leaves the
    /// size alone.
    /// </summary>
    public class PhxCatalogItemViewHolder : MvxRecyclerViewHolder, IPhxFocusViewHolder, IPhxMaintainFocusViewHolder
    {
        private readonly float _focusScale;
        private bool _hasFocus;
        private bool _maintainFocus;

        public PhxCatalogItemViewHolder(View itemView, IMvxAndroidBindingContext context, float focusScale)
            : base(itemView, context)
        {
            _focusScale = focusScale;
            itemView.FocusChange += OnItemFocusChange;
        }

        protected PhxCatalogItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool MaintainFocus
        {
            get { return _maintainFocus; }
            set
            {
                _maintainFocus = value;
                ApplyFocusScale();
            }
        }

        public virtual void SetFocus(bool hasFocus)
        {
            _hasFocus = hasFocus;
            ApplyFocusScale();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ItemView != null)
            {
                ItemView.FocusChange -= OnItemFocusChange;
            }

            base.Dispose(disposing);
        }

        private void OnItemFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            SetFocus(e.HasFocus);
        }

        private void ApplyFocusScale()
        {
            if (_focusScale <= 0)
            {
                return;
            }

            var scale = _hasFocus || _maintainFocus ? _focusScale : 1f;
            ItemView.ScaleX = scale;
            ItemView.ScaleY = scale;
        }
    }
}
