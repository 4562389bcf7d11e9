// Stand-in for Xamarin.Android's Leanback grid views (Android.Support.V17.Leanback.Widget): recycler
// views whose selected position follows the focus, telling the selection listeners, with the
// Leanback grid layout manager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Android.Support.V17.Leanback.Widget
{
    public abstract partial class OnChildViewHolderSelectedListener : Java.Lang.Object
    {
        public virtual void OnChildViewHolderSelected(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
        }

        public virtual void OnChildViewHolderSelectedAndPositioned(RecyclerView parent, RecyclerView.ViewHolder child, int position, int subposition)
        {
        }
    }

    /// <summary>
    /// The grid's layout manager; keeps its orientation, rows and focus-out rules.
    /// </summary>
    public partial class GridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        internal GridLayoutManager(int orientation)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; }

        public int NumRows { get; set; } = 1;

        public bool FocusOutFront { get; private set; }

        public bool FocusOutEnd { get; private set; }

        /// <summary>
        /// The flags are only recorded; focus search out of the grid is not limited by them here.
        /// </summary>
        public void SetFocusOutAllowed(bool throughFront, bool throughEnd)
        {
            FocusOutFront = throughFront;
            FocusOutEnd = throughEnd;
        }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override void ScrollToPosition(int position) => (RecyclerView as BaseGridView)?.SetSelectedPosition(position);

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;
    }

    public abstract partial class BaseGridView : RecyclerView
    {
        readonly List<OnChildViewHolderSelectedListener> _listeners = new List<OnChildViewHolderSelectedListener>();
        OnChildViewHolderSelectedListener _listener;
        int _selected = NoPosition;

        protected BaseGridView(Context context, IAttributeSet attrs, int defStyle, int orientation) : base(context, attrs, defStyle)
        {
            SetLayoutManager(new GridLayoutManager(orientation));
        }

        protected BaseGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int SelectedPosition
        {
            get { return _selected; }
            set { SetSelectedPosition(value); }
        }

        /// <summary>
        /// Alignment offsets, focus-scroll strategy, spacing, column width and row height are only
        /// stored here; nothing positions or scrolls items by them, unlike Leanback's layout
        /// manager.
        /// </summary>
        public int WindowAlignmentOffset { get; set; }

        public float WindowAlignmentOffsetPercent { get; set; } = 50f;

        public int ItemAlignmentOffset { get; set; }

        public float ItemAlignmentOffsetPercent { get; set; } = 50f;

        public int FocusScrollStrategy { get; set; }

        public int ItemSpacing { get; private set; }

        public void SetItemSpacing(int spacing) => ItemSpacing = spacing;

        /// <summary>
        /// This listener is kept apart from the added ones and called first, whereas Leanback's
        /// setter replaces all selection listeners with this one.
        /// </summary>
        public virtual void SetOnChildViewHolderSelectedListener(OnChildViewHolderSelectedListener listener) => _listener = listener;

        public void AddOnChildViewHolderSelectedListener(OnChildViewHolderSelectedListener listener) => _listeners.Add(listener);

        public void RemoveOnChildViewHolderSelectedListener(OnChildViewHolderSelectedListener listener) => _listeners.Remove(listener);

        /// <summary>
        /// Selects the item (focusing it when the grid has the focus) and tells the listeners.
        /// </summary>
        public void SetSelectedPosition(int position)
        {
            var holder = FindViewHolderForAdapterPosition(position);
            if (HasFocus && holder != null && holder.ItemView.RequestFocus())
            {
                return;
            }

            Select(position, holder);
        }

        /// <summary>
        /// There is no animation: this selects at once, exactly like SetSelectedPosition.
        /// </summary>
        public void SetSelectedPositionSmooth(int position) => SetSelectedPosition(position);

        public override void RequestChildFocus(View child, View focused)
        {
            base.RequestChildFocus(child, focused);
            var holder = GetChildViewHolder(child);
            if (holder != null)
            {
                Select(holder.AdapterPosition, holder);
            }
        }

        void Select(int position, ViewHolder holder)
        {
            if (_selected == position)
            {
                return;
            }

            _selected = position;
            var listeners = new List<OnChildViewHolderSelectedListener>(_listeners);
            if (_listener != null)
            {
                listeners.Insert(0, _listener);
            }

            foreach (var listener in listeners)
            {
                listener.OnChildViewHolderSelected(this, holder, position, 0);
                // Both callbacks fire together with subposition 0, whereas in Leanback the
                // positioned callback waits until the selected child has been scrolled into its
                // aligned place.
                listener.OnChildViewHolderSelectedAndPositioned(this, holder, position, 0);
            }
        }
    }

    public partial class VerticalGridView : BaseGridView
    {
        public VerticalGridView(Context context) : this(context, null)
        {
        }

        public VerticalGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public VerticalGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle, GridLayoutManager.Vertical)
        {
        }

        protected VerticalGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetNumColumns(int numColumns) => ((GridLayoutManager)GetLayoutManager()).NumRows = numColumns;

        public int ColumnWidth { get; private set; }

        public void SetColumnWidth(int width) => ColumnWidth = width;
    }

    public partial class HorizontalGridView : BaseGridView
    {
        public HorizontalGridView(Context context) : this(context, null)
        {
        }

        public HorizontalGridView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public HorizontalGridView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle, GridLayoutManager.Horizontal)
        {
        }

        protected HorizontalGridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetNumRows(int numRows) => ((GridLayoutManager)GetLayoutManager()).NumRows = numRows;

        public int RowHeight { get; private set; }

        public void SetRowHeight(int height) => RowHeight = height;
    }
}
