/*
 * Builds the tile holders for a carousel row without MvvmCross bindings. Each tile layout is
 * inflated directly, optionally wrapped in a shadow container, and handed to a holder class chosen
 * by view type. Bind, attach, detach and recycle calls are passed on to the holder so it can load
 * and release its content. Tile image widths come from dimension resources and are given to the
 * dynamic and standard holders.
 */
using System;

using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Android.Widget;
using Android.App;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;

using Zenvimex.Core;

using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class CarouselItemAdapter: BaseCarouselAdapter
    {
        #region Constants

        /// <summary>
        /// Fallback pixel widths, used when a dimension resource resolves to zero or less.
        /// </summary>
        private const int DefaultLandscapeImageWidth = 200;
        private const int DefaultPortraitImageWidth = 200;

        #endregion

        #region Fields

        private int _landscapeImageWidth = 0;
        private int _portraitImageWidth = 0;

        #endregion

        #region Constructors

        public CarouselItemAdapter(IPhxTemplateSelector templateSelector) : base(templateSelector)
        {
            _landscapeImageWidth = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.TileWideWidth);
            _portraitImageWidth = Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.TallTileWidth);

            if (_landscapeImageWidth <= 0) _landscapeImageWidth = DefaultLandscapeImageWidth;
            if (_portraitImageWidth <= 0) _portraitImageWidth = DefaultPortraitImageWidth;
        }

        #endregion

        #region Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // parent.Context must be an Activity; with any other context the cast yields null and
            // the inflate call throws.
            View view = (parent.Context as Activity).LayoutInflater.Inflate(_templateSelector.GetItemLayoutId(viewType), parent, false);

            View rootView = view;

            // With a shadow helper, the tile gives up focus and mirrors the container's state
            // through DuplicateParentStateEnabled. The focusable container then takes focus, and
            // the shadow and the tile show it together.
            if (_shadowOverlayHelper != null)
            {
                // Make view touchable but not focusable
                view.DuplicateParentStateEnabled = true;
                view.Focusable = false;

                ShadowOverlayContainer container = _shadowOverlayHelper.CreateShadowOverlayContainer(parent.Context);
                container.Wrap(view);
                container.Focusable = true;

                rootView = container;
            }

            CarouselItemViewHolder vh;

            // RecommendationCard holders get only the focus scale; Dynamic and every other view
            // type also get the two image widths.
            if (viewType == (int)TemplateType.RecommendationCard)
            {
                vh = new RecommendationItemViewHolder(rootView, _focusScale);
            }
            else if (viewType == (int)TemplateType.Dynamic)
            {
                vh = new DynamicCarouselItemViewHolder(rootView, _focusScale, _landscapeImageWidth, _portraitImageWidth);
            }
            else
            {
                vh = new CarouselItemViewHolder(rootView, _focusScale, _landscapeImageWidth, _portraitImageWidth);
            }

            OnViewHolderCreated(vh);

            return vh;
        }

        public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
        {
            // ItemClick is reassigned on every bind, so a recycled holder picks up the adapter's
            // current command. An item that is not a CarouselTileViewModel arrives as null.
            var item = GetItem(position) as CarouselTileViewModel;
            (holder as CarouselItemViewHolder).ItemClick = ItemClick;
            (holder as CarouselItemViewHolder).OnBind(item);
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            (holder as CarouselItemViewHolder).OnViewAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            (holder as CarouselItemViewHolder).OnViewDetachedFromWindow();
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);
            (holder as CarouselItemViewHolder).OnViewRecycled();
        }

        #endregion
    }
}
