/*
 * Catalog list view that forwards its bindable properties to an MvvmCross recycler adapter and
 * reports the cells on screen to a bound command. Scroll state changes, and child detaches during
 * a scroll, call OnVisibleCellsChange. That method reads the visible range from the layout
 * manager, executes DisplayChangedCommand with a Reset list of per-position attributes, then asks
 * each visible ICellDisplayer holder to refresh. The view is itself an ICellDisplayer, so a parent
 * list can trigger a recount through InvalidateVisibleDisplay.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Support.V7.Widget;
using System.Windows.Input;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using System.Collections;
using Phoenix.Core;
using MvvmCross.Binding.Attributes;
using Android.Graphics;
using Phoenix.Core.Carousels;
using System.Collections.Generic;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BaseCatalogRecyclerView : RecyclerView, ICellDisplayer
    {
        protected BaseCatalogRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public BaseCatalogRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public BaseCatalogRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Null when no adapter is set or the adapter is not an IMvxRecyclerAdapter.
        /// </summary>
        public IMvxRecyclerAdapter Adapter
        {
            get {
                return (GetAdapter() as IMvxRecyclerAdapter);
        }
}

        /// <summary>
        /// With no adapter, a set is dropped and a get returns null, so the adapter has to exist
        /// before the source is bound.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public virtual IEnumerable ItemsSource
        {
            get {
                if (Adapter != null)
                return Adapter.ItemsSource;

                return null;
            }
            set { if (Adapter != null)
                Adapter.ItemsSource = value; }
        }

        /// <summary>
        /// This property and the two command properties below go to Adapter without a null check,
        /// so an adapter must be set before they are read or bound.
        /// </summary>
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

        public ICommand DisplayChangedCommand { get; set; }
        /// <summary>
        /// True while dragging or settling; it is stamped on every reported cell and gates the
        /// reports that come from child detaches.
        /// </summary>
        private bool _scrolling = false;

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // Child views are cleared from the layout manager only when this list sits inside
            // another ICellDisplayer.
            if (Parent is ICellDisplayer)
                GetLayoutManager()?.RemoveAllViews();
        }

        public override void OnScrollStateChanged(int state)
        {
            base.OnScrollStateChanged(state);
            _scrolling = state == ScrollStateDragging || state == ScrollStateSettling;

            // Settling is not reported here. A fling goes Dragging, Settling, Idle: it reports at
            // Dragging with scrolling true and at Idle with it false, and detaches in between
            // report through OnChildDetachedFromWindow.
            if (state == ScrollStateIdle || state == ScrollStateDragging)
            {
                OnVisibleCellsChange();
            }
        }

        public override void OnChildDetachedFromWindow(View child)
        {
            base.OnChildDetachedFromWindow(child);
            if (child is ICellDisplayer && _scrolling)
                OnVisibleCellsChange();
        }

        protected virtual void OnVisibleCellsChange()
        {
            var command = DisplayChangedCommand;
            if (command != null)
            {
                // The layout manager is taken as a LinearLayoutManager; GridLayoutManager derives
                // from it, so grids also qualify.
                var linearLayout = GetLayoutManager() as LinearLayoutManager;

                var firstVisiblePosition = linearLayout.FindFirstVisibleItemPosition();
                var lastVisiblePosition = linearLayout.FindLastVisibleItemPosition();
                var firstFullyVisiblePosition = linearLayout.FindFirstCompletelyVisibleItemPosition();
                var lastFullyVisiblePosition = linearLayout.FindLastCompletelyVisibleItemPosition();

                var displayAttributesList = new List<PhxCatalogDisplayAttributes>();
                // A position of -1 means nothing is shown; the command still runs, with an empty
                // Reset list.
                if (firstVisiblePosition >= 0)
                {
                    for (var index = firstVisiblePosition; index <= lastVisiblePosition; ++index)
                    {
                        // Example: visible 3 to 8 and fully visible 4 to 7 leaves 3 and 8 to
                        // IsCellVisible, which can still count them as fully visible.
                        var isFullyVisible = (index >= firstFullyVisiblePosition && index <= lastFullyVisiblePosition);

                        if (!isFullyVisible)
                            isFullyVisible = IsCellVisible(index);

                        var cellAttributes = new PhxCatalogDisplayAttributes(0, index, isFullyVisible, _scrolling);
                        displayAttributesList.Add(cellAttributes);
                    }
              }

                var displayArgs = new PhxCatalogDisplayCommandArgs(PhxCatalogDisplayType.Reset, displayAttributesList);
                command.Execute(displayArgs);

                if (firstVisiblePosition >= 0)
                {
                    for (var index = firstVisiblePosition; index <= lastVisiblePosition; ++index)
                    {
                        var viewHolder = FindViewHolderForAdapterPosition(index);

                        if (viewHolder is ICellDisplayer)
                            (viewHolder as ICellDisplayer).InvalidateVisibleDisplay();
                    }
                }
            }
        }

        /// <summary>
        /// A cell counts as visible when its area minus its own insets lies within this list's
        /// height, with one pixel of slack; a missing or non-ICellDisplayer holder gives false.
        /// Example: Height 1000, item top -20 and bottom 400, top inset 30 and bottom inset 0 give
        /// 10 and 600, both at least -1, so true.
        /// </summary>
        protected bool IsCellVisible(int index)
        {
            var viewHolder = FindViewHolderForLayoutPosition(index);

            var padding = new Rect();
            if (viewHolder is ICellDisplayer)
                padding = ((ICellDisplayer)viewHolder).InsetsForDisplay();
            else
                return false;

            var displayRect = new Rect();
            viewHolder.ItemView.GetDrawingRect(displayRect);
            // The drawing rect is in the item's own coordinates; this shifts it into the list's,
            // so its top and bottom can be compared with Height.
            OffsetDescendantRectToMyCoords(viewHolder.ItemView, displayRect);

            var top = displayRect.Top + padding.Top;
            var bottom = Height - (displayRect.Bottom - padding.Bottom);

            return top >= -1 && bottom >= -1;
        }

        public void InvalidateVisibleDisplay()
        {
            OnVisibleCellsChange();
        }

        public Rect InsetsForDisplay()
        {
            return new Rect();
        }
    }
}
