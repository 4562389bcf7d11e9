/*
 * Builds a vertical carousel grid whose adapter, spacing, focus scale and shadow come from XML
 * attributes, and whose column count follows the items it shows. The constructor reads the styled
 * attributes, adds a spacing decoration and picks one of four adapter and template selector pairs.
 * Before each new items source, UpdateColumns looks at the first tile and sets 7 columns with the
 * sports-live width for WideSportsLive, or 5 columns with the default width otherwise.
 * UpdateSelectedPosition smooth-scrolls to the selected tile after the current layout pass.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselItemGridView")]
    public class VerticalCarouselItemGridView : BaseVerticalCarouselGridView
    {
        /// <summary>
        /// Used for Wide and any other size type except WideSportsLive.
        /// </summary>
        const int LANDSCAPE_COLUMN_COUNT = 5;
        const int PORTRAIT_COLUMN_COUNT = 7;

        int _columns;
        public int Columns
        {
            get { return _columns; }
            // Private setter keeps the field and the grid's column count in step.
            private set
            {
                _columns = value;
                SetNumColumns(_columns);
            }
        }

        /// <summary>
        /// Constructor used by the Android runtime binding when it wraps an existing Java object.
        /// </summary>
        protected VerticalCarouselItemGridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public VerticalCarouselItemGridView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public VerticalCarouselItemGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            var focusScale = 0f;
            var layoutId = 0;
            var itemSpacing = 0;
            var rowSpacing = 0;
            bool dynamicTemplate = true;
            bool shadowEnabled = false;

            // Each attribute falls back to its default when absent: no focus scale, no item
            // layout, zero spacing, a dynamic template and no shadow.
            var vertGridViewAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.VerticalCarouselItemGridView);
            try
            {
                focusScale = vertGridViewAttributes.GetFloat(Resource.Styleable.VerticalCarouselItemGridView_focusScale, 0);
                layoutId = vertGridViewAttributes.GetResourceId(Resource.Styleable.VerticalCarouselItemGridView_itemLayoutId, 0);
                itemSpacing = vertGridViewAttributes.GetDimensionPixelSize(Resource.Styleable.VerticalCarouselItemGridView_itemSpacing, 0);
                rowSpacing = vertGridViewAttributes.GetDimensionPixelSize(Resource.Styleable.VerticalCarouselItemGridView_rowSpacing, 0);
                dynamicTemplate = vertGridViewAttributes.GetBoolean(Resource.Styleable.VerticalCarouselItemGridView_dynamicTemplate, true);
                shadowEnabled = vertGridViewAttributes.GetBoolean(Resource.Styleable.VerticalCarouselItemGridView_shadowEnabled, false);
            }
            finally
            {
                // Recycled in finally so the typed array is released even if a read throws.
                vertGridViewAttributes.Recycle();
            }

            AddItemDecoration(new GridItemSpacer(itemSpacing, rowSpacing));

            BaseCarouselAdapter adapter = null;

            // dynamicTemplate picks the Mvx adapter or the plain one. A positive layoutId picks a
            // single fixed template; otherwise the tile template selector is used.
            if (dynamicTemplate)
            {
                if (layoutId > 0)
                {
                    adapter = new MvxCarouselItemAdapter(new SimpleTemplateSelector(layoutId));
                }
                else
                {
                    adapter = new MvxCarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
            }
            else
            {
                if (layoutId > 0)
                {
                    adapter = new CarouselItemAdapter(new SimpleTemplateSelector(layoutId));
                }
                else
                {
                    adapter = new CarouselItemAdapter(new CarouselTileItemTemplateSelector());
                }
            }

            // A scale of 0 or less leaves the adapter's focus scale unchanged.
            if (focusScale > 0)
            {
                adapter.SetFocusScale(focusScale);
            }

            if (shadowEnabled)
            {
                CreateShadowHelper(context, adapter);
            }

            SetAdapter(adapter);

            // View types 0 and 1 keep up to 30 recycled views each, and Wide tiles up to 42.
            GetRecycledViewPool().SetMaxRecycledViews(0, 30);
            GetRecycledViewPool().SetMaxRecycledViews(1, 30);
            //Wide tiles are only in 5 column grids
            GetRecycledViewPool().SetMaxRecycledViews((int)TileSizeType.Wide, 42);
        }

        protected override void WillChangeItemsSource(System.Collections.IEnumerable itemsSource)
        {
            // Runs before the source changes, so the columns match the incoming items.
            UpdateColumns(itemsSource);
        }

        protected override void UpdateSelectedPosition()
        {
            if (Adapter.ItemsSource is System.Collections.Generic.IEnumerable<CarouselTileViewModel>)
            {
                var selectedIndex = GetSelectedIndex(Adapter.ItemsSource);

                // A value of -1 means no tile is selected, so there is no scroll.
                if (selectedIndex > -1)
                {
                    // Posted so the scroll runs after the current layout pass.
                    Post(() =>
                {
                    SmoothScrollToPosition(selectedIndex);
                });
                }
            }
        }

        private void UpdateColumns(System.Collections.IEnumerable source)
        {
            if (source != null && source is System.Collections.Generic.IEnumerable<CarouselTileViewModel>)
            {
                // Only the first tile decides the layout. A null or empty source leaves the
                // columns and column width unchanged.
                var item = (source as System.Collections.Generic.IEnumerable<CarouselTileViewModel>).FirstOrDefault();
                if (item != null)
                {
                    switch (item.SizeType)
                    {
                        case TileSizeType.Wide:
                            Columns = LANDSCAPE_COLUMN_COUNT;
                            break;
                        case TileSizeType.WideSportsLive:
                            Columns = PORTRAIT_COLUMN_COUNT;
                            break;
                        default:
                            Columns = LANDSCAPE_COLUMN_COUNT;
                            break;
                    }

                    // For example, a first tile of WideSportsLive gives 7 columns and the
                    // sportsLiveColumnWidth dimension; anything else gives 5 columns and
                    // defaultColumnWidth.
                    if (Columns == PORTRAIT_COLUMN_COUNT)
                    {
                        SetColumnWidth(Context.Resources.GetDimensionPixelSize(Resource.Dimension.sportsLiveColumnWidth));
                    }
                    else
                    {
                        SetColumnWidth(Context.Resources.GetDimensionPixelSize(Resource.Dimension.defaultColumnWidth));
                    }
                }
            }
        }
    }
}
