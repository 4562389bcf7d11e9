/*
 * Contains a vertical grid of carousels, the item adapter used inside a carousel, and a small
 * category tree view. VerticalCarouselListGridView reads a horizontal spacing, installs a
 * PhxCatalogListAdapter with template and view-holder selectors, and adds a spacer decoration. It
 * sets per-type limits on its recycled view pool and lets focus leave through the front edge. Its
 * bindable properties forward to the adapter through IMvxRecyclerAdapter. CarouselItemAdapter
 * inflates a layout for each view type, optionally wraps it in a shadow container and builds one
 * of two view holder types. It forwards attach, detach and recycle events to those holders.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V17.Leanback.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselListGridView")]
    public class VerticalCarouselListGridView : Android.Support.V17.Leanback.Widget.VerticalGridView
    {
        protected VerticalCarouselListGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public VerticalCarouselListGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public VerticalCarouselListGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // If the attribute is missing, the spacing stays 0 pixels.
            var horizontalSpacing = 0;
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.BaseGridView);
            try
            {
                typedArray.GetBoolean(Resource.Styleable.BaseGridView_isCatalogItemAdapter, true);
                horizontalSpacing = typedArray.GetDimensionPixelSize(Resource.Styleable.BaseGridView_android_horizontalSpacing, 0);
            }
            finally
            {
                typedArray.Recycle();
            }

            // Children may draw outside their own bounds.
            this.SetClipChildren(false);
            this.SetAdapter(new PhxCatalogListAdapter(new CarouselTemplateSelector(), new CatalogListViewHolderSelector()));
            this.AddItemDecoration(new CarouselSpacer(horizontalSpacing));

            // Spare holders kept per view type: types 2–5 and 9 keep up to 10, types 6–8 up to 8.
            // Any other type keeps the pool's default limit.
            this.GetRecycledViewPool().SetMaxRecycledViews(2, 10);
            this.GetRecycledViewPool().SetMaxRecycledViews(3, 10);
            this.GetRecycledViewPool().SetMaxRecycledViews(4, 10);
            this.GetRecycledViewPool().SetMaxRecycledViews(5, 10);
            this.GetRecycledViewPool().SetMaxRecycledViews(6, 8);
            this.GetRecycledViewPool().SetMaxRecycledViews(7, 8);
            this.GetRecycledViewPool().SetMaxRecycledViews(8, 8);
            this.GetRecycledViewPool().SetMaxRecycledViews(9, 10);

            (this.GetLayoutManager() as Android.Support.V17.Leanback.Widget.GridLayoutManager).SetFocusOutAllowed(true, false);
        }

        /// <summary>
        /// Returns null when the installed adapter is not an IMvxRecyclerAdapter. The properties
        /// below dereference it without a check.
        /// </summary>
        public IMvxRecyclerAdapter Adapter
        {
            get => this.GetAdapter() as IMvxRecyclerAdapter;
        }

        /// <summary>
        /// MvvmCross sets this property back to null once bindings are cleared.
        /// </summary>
        [MvvmCross.Binding.Attributes.MvxSetToNullAfterBinding]
        public System.Collections.IEnumerable ItemsSource
        {
            get => Adapter.ItemsSource;

            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter.ItemTemplateId;

            set => Adapter.ItemTemplateId = value;
        }

        public System.Windows.Input.ICommand ItemClick
        {
            get => Adapter.ItemClick;

            set => Adapter.ItemClick = value;
        }

        public System.Windows.Input.ICommand ItemLongClick
        {
            get => Adapter.ItemLongClick;

            set => Adapter.ItemLongClick = value;
        }
    }

    /// <summary>
    /// Used by VerticalCarouselGridView when neither the infinite nor the catalog item adapter is
    /// chosen.
    /// </summary>
    public class CarouselItemAdapter : PhxBaseCatalogAdapter
    {
        private const int DefaultLandscapeImageWidth = 200;
        private const int DefaultPortraitImageWidth = 200;

        private int _landscapeImageWidth;
        private int _portraitImageWidth;

        public CarouselItemAdapter(Phoenix.Platform.Droid.IPhxTemplateSelector templateSelector) : base(templateSelector, null)
        {
            // Thumbnail widths come from dimension resources in pixels. A value of 0 or less falls
            // back to 200.
            _landscapeImageWidth = Android.App.Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.carousel_landscape_thumbnail_width);
            _portraitImageWidth = Android.App.Application.Context.Resources.GetDimensionPixelSize(Resource.Dimension.carousel_portrait_thumbnail_width);

            if (_landscapeImageWidth <= 0)
            {
                _landscapeImageWidth = DefaultLandscapeImageWidth;
            }

            if (_portraitImageWidth <= 0)
            {
                _portraitImageWidth = DefaultPortraitImageWidth;
            }
        }
        /// <summary>
        /// The parent's context is cast to an Activity to get its LayoutInflater. With a shadow
        /// helper, the inflated view stops taking focus and copies its parent's state, while the
        /// shadow container becomes the focusable holder view. Focus and pressed states on the
        /// container therefore reach the inner layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflated = (parent.Context as Android.App.Activity).LayoutInflater.Inflate(_templateSelector.GetItemLayoutId(viewType), parent, false);

            var holderView = inflated;
            if (null != _shadowOverlayHelper)
            {
                inflated.DuplicateParentStateEnabled = true;
                inflated.Focusable = false;
                var shadowContainer = _shadowOverlayHelper.CreateShadowOverlayContainer(parent.Context);
                shadowContainer.Wrap(inflated);

                shadowContainer.Focusable = true;
                holderView = shadowContainer;
            }

            CarouselItemViewHolder viewHolder;

            // View type 11 gets a RecommendationItemViewHolder, which receives only the focus
            // scale. Every other type gets a CarouselItemViewHolder with both thumbnail widths.
            if (viewType == 11)
            {
                viewHolder = new RecommendationItemViewHolder(holderView, _focusScale);
            }
            else
            {
                viewHolder = new CarouselItemViewHolder(holderView, _focusScale, _landscapeImageWidth, _portraitImageWidth);
            }

            // The creation hook runs before the holder is handed back to the RecyclerView.
            OnViewHolderCreated(viewHolder);

            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // ItemClick is assigned before OnBind, so a reused holder always binds with the
            // adapter's current command.
            var itemViewModel = GetItem(position) as IPhxCatalogItemViewModel;
            (holder as CarouselItemViewHolder).ItemClick = ItemClick;
            (holder as CarouselItemViewHolder).OnBind(itemViewModel);
        }

        /// <summary>
        /// The base handling runs first, then the holder's own hook. The cast expects holders
        /// created by this adapter.
        /// </summary>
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
    }

    /// <summary>
    /// A category tree view typed to AnytimeCategoryTreeViewModel. It supplies the anytime resource
    /// id as its menu item id.
    /// </summary>
    public class AnytimeView : CategoryTreeView<Zenvimex.Core.Carousels.AnytimeCategoryTreeViewModel>
    {
        protected override int MenuItemId => Resource.Id.anytime;
    }
}
