// Stand-in for Xamarin.Android's Leanback ShadowOverlayHelper (Android.Support.V17.Leanback.Widget):
// it keeps whether items get a shadow and wraps an item view in a ShadowOverlayContainer (a frame
// that holds the item; nothing is drawn).
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.V17.Leanback.Widget
{
    public sealed partial class ShadowOverlayHelper : Java.Lang.Object
    {
        ShadowOverlayHelper()
        {
        }

        public bool NeedsShadow { get; private set; }

        public bool NeedsRoundedCorner { get; private set; }

        /// <summary>
        /// A parent prepared for shadows lets its children draw outside their bounds.
        /// </summary>
        public void PrepareParentForShadow(ViewGroup parent)
        {
            parent.SetClipChildren(false);
        }

        public ShadowOverlayContainer CreateShadowOverlayContainer(Context context)
        {
            return new ShadowOverlayContainer(context) { HasShadow = NeedsShadow };
        }

        public sealed partial class Options : Java.Lang.Object
        {
        }

        public sealed partial class Builder : Java.Lang.Object
        {
            bool _shadow;
            bool _roundedCorner;

            public Builder NeedsShadow(bool shadowEnabled)
            {
                _shadow = shadowEnabled;
                return this;
            }

            public Builder NeedsRoundedCorner(bool roundedCornerEnabled)
            {
                _roundedCorner = roundedCornerEnabled;
                return this;
            }

            public Builder PreferZOrder(bool preferZ)
            {
                return this;
            }

            public Builder Options(ShadowOverlayHelper.Options options)
            {
                return this;
            }

            public ShadowOverlayHelper Build(Context context)
            {
                return new ShadowOverlayHelper { NeedsShadow = _shadow, NeedsRoundedCorner = _roundedCorner };
            }
        }
    }

    /// <summary>
    /// The frame around one item view that the item's shadow would be drawn in.
    /// </summary>
    public partial class ShadowOverlayContainer : FrameLayout
    {
        public ShadowOverlayContainer(Context context) : base(context)
        {
        }

        public bool HasShadow { get; internal set; }

        public View WrappedView { get; private set; }

        public void Wrap(View view)
        {
            if (WrappedView != null)
            {
                RemoveView(WrappedView);
            }

            WrappedView = view;
            AddView(view);
        }
    }
}
