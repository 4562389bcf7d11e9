/*
 * Provides the vertical list of carousel rows. It attaches an MvxCarouselListAdapter, adds row
 * spacing from XML and enlarges the recycled view pool for several view types. It lets focus leave
 * through the front of the list but not past its end. The adapter's items and commands are exposed
 * as bindable properties; unlike the horizontal grid, setting ItemsSource does not reset the
 * selection.
 */
using System;
using System.Collections;
using System.Windows.Input;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Attributes;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.ViewModels;

using Zenvimex.Core;

using Object = Java.Lang.Object;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.VerticalCarouselListGridView")]
    public class VerticalCarouselListGridView : VerticalGridView
    {
        #region Constructors

        protected VerticalCarouselListGridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public VerticalCarouselListGridView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public VerticalCarouselListGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            bool useTileWidth = false;
            int spacing = 0;

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.VerticalCarouselListGridView);

            try
            {
                // Index 1 is read as a pixel size and becomes the gap that CarouselSpacer adds
                // around each row; it is 0 when the attribute is absent.
                useTileWidth = typedArray.GetBoolean(0, true);
                spacing = typedArray.GetDimensionPixelSize(1, 0);
            }
            finally
            {
                typedArray.Recycle();
            }

            SetAdapter(new MvxCarouselListAdapter());

            AddItemDecoration(new CarouselSpacer(spacing));

            // These per-view-type caps raise the number of spare row views kept for reuse above
            // RecyclerView's default of five: types 2 to 5 and type 9 keep up to ten, and types 6
            // to 8 keep up to eight.
            GetRecycledViewPool().SetMaxRecycledViews(2, 10);
            GetRecycledViewPool().SetMaxRecycledViews(3, 10);
            GetRecycledViewPool().SetMaxRecycledViews(4, 10);
            GetRecycledViewPool().SetMaxRecycledViews(5, 10);
            GetRecycledViewPool().SetMaxRecycledViews(6, 8);
            GetRecycledViewPool().SetMaxRecycledViews(7, 8);
            GetRecycledViewPool().SetMaxRecycledViews(8, 8);
            GetRecycledViewPool().SetMaxRecycledViews(9, 10);

            (GetLayoutManager() as Android.Support.V17.Leanback.Widget.GridLayoutManager).SetFocusOutAllowed(true, false);
        }

        #endregion

        #region Properties

        public IMvxRecyclerAdapter Adapter
        {
            get
            {
                return GetAdapter() as IMvxRecyclerAdapter;
            }
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get
            {
                return Adapter.ItemsSource;
            }
            set
            {
                // Passes straight to MvxCarouselListAdapter, which moves its change subscriptions
                // to the new carousels.
                Adapter.ItemsSource = value;
            }
        }

        public int ItemTemplateId
        {
            get
            {
                return Adapter.ItemTemplateId;
            }
            set
            {
                Adapter.ItemTemplateId = value;
            }
        }

        /// <summary>
        /// Row holders take ItemClick and ItemLongClick when they are created, so setting these
        /// before rows are built ensures every row receives them.
        /// </summary>
        public ICommand ItemClick
        {
            get
            {
                return Adapter.ItemClick;
            }
            set
            {
                Adapter.ItemClick = value;
            }
        }

        public ICommand ItemLongClick
        {
            get
            {
                return Adapter.ItemLongClick;
            }
            set
            {
                Adapter.ItemLongClick = value;
            }
        }

        #endregion
    }
}
