/*
 * Holds the settings shared by the carousel adapters: a template selector that maps each item to a
 * view type and each view type to a layout, a focus scale, an optional focus listener and an
 * optional shadow helper. The grid views call the setters before SetAdapter. CarouselItemAdapter
 * and MvxCarouselListAdapter read these fields only when they create holders, so values set later
 * do not reach holders that already exist.
 */
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Views;

using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public abstract class BaseCarouselAdapter : PhxCarouselAdapter
    {
        #region Constants

        /// <summary>
        /// The scale a focused tile grows to, unless a grid's focusScale attribute supplies a
        /// positive value.
        /// </summary>
        private const float DEFAULT_FOCUS_SCALE = 1.09f;

        #endregion

        #region Fields

        protected IPhxTemplateSelector _templateSelector;
        protected float _focusScale = DEFAULT_FOCUS_SCALE;
        protected View.IOnFocusChangeListener _focusChangeListener;
        protected ShadowOverlayHelper _shadowOverlayHelper;

        #endregion

        #region Constructors

        public BaseCarouselAdapter(IPhxTemplateSelector templateSelector)
        {
            _templateSelector = templateSelector;
        }

        #endregion

        #region Methods

        public void SetFocusScale(float focusScale)
        {
            _focusScale = focusScale;
        }

        public void SetShadowHelper(ShadowOverlayHelper helper)
        {
            _shadowOverlayHelper = helper;
        }

        public void SetFocusChangeListener(View.IOnFocusChangeListener focusChangeListener)
        {
            _focusChangeListener = focusChangeListener;
        }

        public override int GetItemViewType(int position)
        {
            return _templateSelector.GetItemViewType(GetRawItem(position));
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, Cirrious.MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext)
        {
            return bindingContext.BindingInflate(_templateSelector.GetItemLayoutId(viewType), parent, false);
        }

        /// <summary>
        /// Subclasses call this on each new holder; when no listener is set, the item view keeps
        /// whatever focus listener it already had.
        /// </summary>
        protected void OnViewHolderCreated(RecyclerView.ViewHolder vh)
        {
            if (_focusChangeListener != null)
            {
                vh.ItemView.OnFocusChangeListener = _focusChangeListener;
            }
        }

        #endregion
    }
}
