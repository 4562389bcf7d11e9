/*
 * Catalog list that picks its adapter and layout manager from the bound CategoryTreeType and, in
 * grid tile mode, fits the grid to the screen. A change of CategoryTreeType swaps in a fresh
 * adapter and a vertical linear or grid layout manager. In grid mode, setting ItemsSource reads
 * the first item of the first CatalogViewModel to set the span count and spacing. It also weakly
 * subscribes to that model's Items, so the grid is refit when they change. CategoryTreeType has to
 * be set before ItemsSource, because the grid sizing checks the type and the base source setter
 * needs an adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Graphics;
using MvvmCross.Platform.WeakSubscription;
using System.Collections;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Binding.Attributes;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using Zenvimex.Core.Carousels;
using System.ComponentModel;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    [Register("Zenvimex.Go.Core.Droid.CategoryTreeRecyclerView")]
    public class CategoryTreeRecyclerView : BaseCatalogRecyclerView
    {
        /// <summary>
        /// Upper bound on the grid span count, however wide the screen.
        /// </summary>
        private const int MAX_HORIZONTAL_TILES = 6;

        /// <summary>
        /// Starts at the enum's default value. The setter acts only on a change, so binding that
        /// value leaves no adapter or layout manager set.
        /// </summary>
        protected CategoryTreeType _categoryTreeType;
        /// <summary>
        /// The single spacing decoration in use. It is kept so it can be removed before another is
        /// added, which stops spacings from stacking.
        /// </summary>
        private ItemDecoration _currentSpacing;

        private MvxNotifyPropertyChangedEventSubscription _catalogSubscriptionToken;

        public CategoryTreeType CategoryTreeType
        {
            get
            {
                return _categoryTreeType;
            }
            set
            {
                if (!_categoryTreeType.Equals(value))
                {
                    _categoryTreeType = value;
                    // The new adapter starts empty; a source bound earlier stays with the old
                    // adapter until ItemsSource is set again.
                    SelectAdapterForCategoryTreeType(_categoryTreeType);
                    SelectLayoutManagerForCategoryTreeType(_categoryTreeType);
                }
            }
        }

        public override IEnumerable ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }
            set
            {
                // The old subscription is dropped first; UpdateColumns makes a new one only for a
                // grid source.
                if (_catalogSubscriptionToken != null)
                {
                    _catalogSubscriptionToken.Dispose();
                    _catalogSubscriptionToken = null;
                }

                // Runs before the base setter, so the span count and spacing are set before the
                // adapter gets the items.
                UpdateColumns(value);
                base.ItemsSource = value;
            }
        }

        protected CategoryTreeRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        { 
        }

        public CategoryTreeRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public CategoryTreeRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Android.Content.Res.TypedArray styledAttrs = context.ObtainStyledAttributes(attrs, Resource.Styleable.RecyclerView);
            try
            {
            }
            finally
            {
                styledAttrs.Recycle();
            }
        }

        /// <summary>
        /// Also drops the Items subscription, so no further grid refits run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_catalogSubscriptionToken != null)
            {
                _catalogSubscriptionToken.Dispose();
                _catalogSubscriptionToken = null;
            }
        }

        // =================================================================
        // Protected
        // =================================================================

        protected virtual void SelectAdapterForCategoryTreeType(CategoryTreeType categoryTreeType)
        {
            // The view's Context must be an MvxAppCompatActivity; its binding context is handed to
            // each new adapter.
            var bindingContext = (this.Context as MvxAppCompatActivity).BindingContext as IMvxAndroidBindingContext;

            switch (categoryTreeType)
            {
                case CategoryTreeType.CarouselVerticalTiles:
                    SetAdapter(new PhxCatalogListAdapter(new CarouselTemplateSelector(), new CatalogListViewHolderSelector(), bindingContext));
                    return;

                case CategoryTreeType.AnytimeChannelList:
                    {
                        var adapter = new MvxRecyclerAdapter(bindingContext);
                        adapter.ItemTemplateSelector = new PhxSimpleTemplateSelector(Resource.Layout.mvx_anytime_channel_item);

                        SetAdapter(adapter);
                        break;
                    }

                case CategoryTreeType.CarouselGridTiles:
                    SetAdapter(new GridCarouselItemAdapter(new CarouselTileItemTemplateSelector(), bindingContext));
                    break;

                case CategoryTreeType.ImageList:
                    SetAdapter(new GridCarouselItemAdapter(new ImageListItemTemplateSelector(), new ImageListViewHolderSelector(), bindingContext));
                    break;

                case CategoryTreeType.IndexedItemList:
                    // Tablets get the wide indexed adapter and other form factors get the narrow
                    // one.
                    if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.Tablet)
                        SetAdapter(new WideIndexedItemListAdapter(bindingContext));
                    else
                        SetAdapter(new NarrowIndexedItemListAdapter(bindingContext));
                    break;

                case CategoryTreeType.SearchItemList:
                    {
                        var adapter = new MvxRecyclerAdapter(bindingContext);
                        adapter.ItemTemplateSelector = new PhxSimpleTemplateSelector(Resource.Layout.mvx_text_item);

                        SetAdapter(adapter);
                        break;
                    }
            }
        }

        protected virtual void SelectLayoutManagerForCategoryTreeType(CategoryTreeType categoryTreeType)
        {
            // Every type change removes the grid spacing; only SetupGridSpacing adds one back,
            // when a grid source is set.
            if (_currentSpacing != null)
                RemoveItemDecoration(_currentSpacing);

            switch (categoryTreeType)
            {
                case CategoryTreeType.CarouselVerticalTiles:
                case CategoryTreeType.AnytimeChannelList:
                case CategoryTreeType.ImageList:
                case CategoryTreeType.IndexedItemList:
                case CategoryTreeType.SearchItemList:
                    {
                        var currentLayout = GetLayoutManager();
                        // A GridLayoutManager is also a LinearLayoutManager, so it is checked for
                        // by type and replaced; any other existing manager is kept.
                        if (currentLayout == null || currentLayout is GridLayoutManager)
                            SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

                        break;
                    }

                case CategoryTreeType.CarouselGridTiles:
                    {
                        var currentLayout = GetLayoutManager();

                        if (!(currentLayout is GridLayoutManager))
                            SetLayoutManager(new GridLayoutManager(Context, 1, GridLayoutManager.Vertical, false));
                    }
                    break;
            }
        }

        // =================================================================
        // Private
        // =================================================================

        private void UpdateColumns(IEnumerable source)
        {
            if (_categoryTreeType != CategoryTreeType.CarouselGridTiles)
                return;

            // Only a source typed as IEnumerable<IPhxCatalogViewModel> whose first entry is a
            // CatalogViewModel is measured; any other source keeps the current span count.
            var catalogItems = source as IEnumerable<IPhxCatalogViewModel>;
            if (catalogItems != null)
            {
                var catalogViewModel = catalogItems.FirstOrDefault() as CatalogViewModel;
                if (catalogViewModel !=null)
                {
                    // A weak subscription, so the view model's event does not keep this view
                    // alive; the token is disposed on the next source or on Dispose.
                    _catalogSubscriptionToken = catalogViewModel.WeakSubscribe(() => catalogViewModel.Items, OnGridCatalogItemsChanged);

                    if (catalogViewModel.Items != null)
                    {
                        // The first item stands for all tiles, so the grid is sized as if every
                        // tile had its width.
                        IPhxCatalogItemViewModel previewItem = catalogViewModel.Items.FirstOrDefault();
                        if (previewItem != null)
                        {
                            SetupGridSpacing(previewItem);
                        }
                    }
                }
            }
        }

        private void OnGridCatalogItemsChanged(object sender, PropertyChangedEventArgs e)
        {
            var catalogViewModel = sender as CatalogViewModel;
            // The layout manager check skips refits once the type has moved away from grid tiles.
            if (catalogViewModel != null && catalogViewModel.Items != null && GetLayoutManager() is GridLayoutManager)
            {
                IPhxCatalogItemViewModel previewItem = catalogViewModel.Items.FirstOrDefault();
                if (previewItem != null)
                {
                    SetupGridSpacing(previewItem);
                }
            }
        }

        protected virtual void SetupGridSpacing(IPhxCatalogItemViewModel item)
        {
            // Screen width is used, not this view's width, and the Context must also be an
            // Activity.
            Point screenSize = new Point();
            ((Activity)(Context as MvxAppCompatActivity)).WindowManager.DefaultDisplay.GetSize(screenSize);
            int width = screenSize.X;

            float padding = Resources.GetDimension(Resource.Dimension.standard_offset);
            // A mode with no width of its own (0) takes its width from the screen.
            int widthId = ViewHolderUtils.DimenIdWidthForTile(item);
            float itemWidth = widthId != 0 ? Resources.GetDimension(widthId) : ViewHolderUtils.AbsoluteWidthForTile(item);

            // Example: width 1080, tile 300, padding 16 gives floor(1080/316)=3 columns. A tile
            // wider than the screen still gets one column.
            int columns = Math.Max(1, Math.Min((int)Math.Floor((double)width / (itemWidth + padding)), MAX_HORIZONTAL_TILES));
            (GetLayoutManager() as GridLayoutManager).SpanCount = columns;

            // Continuing the example above: 3 tiles of 300 fill 900, leaving (1080-900)/3 = 60 per
            // column. That value is handed to the spacer with the large offset.
            int gridWidth = (int)(itemWidth * columns);
            int remaining = (width - gridWidth) / columns;

            if (_currentSpacing != null)
                RemoveItemDecoration(_currentSpacing);

            _currentSpacing = new PhxGridCarouselItemSpacer(remaining, Convert.ToInt32(Resources.GetDimension(Resource.Dimension.large_offset)));
            AddItemDecoration(_currentSpacing);
        }
    }
}
