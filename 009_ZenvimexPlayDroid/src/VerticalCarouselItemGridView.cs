/*
 * A vertical grid of catalog items whose adapter, spacing, focus effects and columns come from XML
 * attributes and the bound items. The constructor reads the styled attributes, adds spacing, picks
 * one of four adapter and template-selector pairs, and sizes the recycled-view pool by render
 * mode. When the items source changes, the column count and width come from the first item's
 * render mode. When the selection updates, the grid smooth-scrolls to the selected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Binding.Droid.Views;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselItemGridView")]
    public class VerticalCarouselItemGridView : BaseVerticalCarouselGridView
    {
        /// <summary>
        /// Portrait items get 7 columns per row. Every other render mode gets 5.
        /// </summary>
        private const int LANDSCAPE_COLUMN_COUNT = 5;
        private const int PORTRAIT_COLUMN_COUNT = 7;

        private int _columns;
        /// <summary>
        /// The setter also passes the count to the grid through SetNumColumns, which keeps the
        /// stored value and the grid's column count in step.
        /// </summary>
        public int Columns
        {
            get
            {
                return _columns;
            }
            private set
            {
                _columns = value;

                SetNumColumns(_columns);
            }
        }

        /// <summary>
        /// JNI constructor, used when a managed wrapper is created for an existing Java object.
        /// </summary>
        protected VerticalCarouselItemGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public VerticalCarouselItemGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        /// <summary>
        /// The locals below hold the values that apply when an attribute is missing: no focus
        /// scaling, no spacing, default templates and no shadow.
        /// </summary>
        public VerticalCarouselItemGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

            var rowAnimationScale = 0f;
            var templateId = 0;
            var rowSpacing = 0;
            var columnSpacing = 0;
            bool useDefaultTemplates = true;
            bool enableFocusShadow = false;

            templateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);

            // The TypedArray is recycled in finally, so it is released even if a read throws.
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.BaseGridView);
            try
            {
                rowAnimationScale = a.GetFloat(Resource.Styleable.BaseGridView_rowFocusAnimationScale, 0f);
                rowSpacing = a.GetDimensionPixelSize(Resource.Styleable.BaseGridView_verticalSpacing, 0);
                columnSpacing = a.GetDimensionPixelSize(Resource.Styleable.BaseGridView_horizontalSpacing, 0);
                useDefaultTemplates = a.GetBoolean(Resource.Styleable.BaseGridView_useDefaultTemplates, true);
                enableFocusShadow = a.GetBoolean(Resource.Styleable.BaseGridView_enableFocusShadow, false);
            }
            finally
            {
                a.Recycle();
            }

            AddItemDecoration(new GridItemSpacer(rowSpacing, columnSpacing));

            PhxBaseCatalogAdapter adapter = null;

            // useDefaultTemplates picks PhxCatalogItemAdapter over CarouselItemAdapter. A positive
            // templateId picks a single-template selector; otherwise the tile selector chooses a
            // template per item. For example, false with templateId 0 gives a CarouselItemAdapter
            // with a CarouselTileItemTemplateSelector.
            if (useDefaultTemplates)
            {
                if (templateId > 0)
                {
                    adapter = new PhxCatalogItemAdapter(new PhxSimpleTemplateSelector(templateId));
                }
                else
                {
                    adapter = new PhxCatalogItemAdapter(new CarouselTileItemTemplateSelector());
                }
            }
            else
            {
                if (templateId > 0)
                {
                    adapter = new CarouselItemAdapter(new PhxSimpleTemplateSelector(templateId));
                }
                else
                {
                    adapter = new CarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
            }

            // A scale of 0, the default, leaves focus scaling off.
            if (rowAnimationScale > 0)
            {
                adapter.SetFocusScale(rowAnimationScale);
            }

            if (enableFocusShadow)
            {
                CreateShadowHelper(context, adapter);
            }

            SetAdapter(adapter);

            // Pool limits are keyed by render mode cast to an int view type: up to 30 poster, 30
            // 16:9 and 42 hero views are kept for reuse.
            GetRecycledViewPool().SetMaxRecycledViews((int)PhxCatalogItemRenderMode.POSTER, 30);
            GetRecycledViewPool().SetMaxRecycledViews((int)PhxCatalogItemRenderMode.STANDARD_16_9, 30);
            GetRecycledViewPool().SetMaxRecycledViews((int)PhxCatalogItemRenderMode.HERO, 42);
        }

        protected override void WillChangeItemsSource(IEnumerable itemsSource)
        {
            // Columns are recalculated from the incoming source.
            UpdateColumns(itemsSource);
        }

        protected override void UpdateSelectedPosition()
        {
            // we have to wait until the datasource has been changed and we have scrolled ahead of time.
            if (Adapter.ItemsSource is IEnumerable<IPhxCatalogItemViewModel>)
            {
                var selectedIndex = GetSelectedIndex(Adapter.ItemsSource);

                if (selectedIndex > -1)
                {
                    Post(() => { this.SmoothScrollToPosition(selectedIndex); });
                }
            }
        }

        /// <summary>
        /// Null, empty and non-catalog sources leave the columns and width unchanged. Only the
        /// first item is checked, so a mixed list uses the first item's layout. For example, a
        /// PORTRAIT first item gives 7 columns at the portrait width.
        /// </summary>
        private void UpdateColumns(IEnumerable source)
        {
            if (source == null)
            {
                return;
            }

            if (!(source is IEnumerable<IPhxCatalogItemViewModel>))
            {
                return;
            }

            var item = (source as IEnumerable<IPhxCatalogItemViewModel>).FirstOrDefault();

            if (item == null)
            {
                return;
            }

            switch (item.RenderMode)
            {
                case PhxCatalogItemRenderMode.PORTRAIT:
                    Columns = PORTRAIT_COLUMN_COUNT;
                    break;
                default:
                    Columns = LANDSCAPE_COLUMN_COUNT;
                    break;
            }

            // Column width follows the count: the portrait width dimension for 7 columns and the
            // landscape width for 5.
            if (Columns == PORTRAIT_COLUMN_COUNT)
            {
                SetColumnWidth(Context.Resources.GetDimensionPixelSize(Resource.Dimension.vertical_grid_item_width_portrait));
            }
            else
            {
                SetColumnWidth(Context.Resources.GetDimensionPixelSize(Resource.Dimension.vertical_grid_item_width_landscape));
            }
        }
    }
}
