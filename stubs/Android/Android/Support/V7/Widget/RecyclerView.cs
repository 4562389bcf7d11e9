// Stand-in for Xamarin.Android's support RecyclerView (Android.Support.V7.Widget) and its linear and
// grid layout managers. Nothing is drawn, so there is no viewport: a layout pass (queued after the
// adapter, its data or the layout manager change) makes and binds a holder for every item, reusing
// the holders of the same view type, and puts their views in as children.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;
        public const int Horizontal = 0;
        public const int Vertical = 1;

        static readonly Handler MainHandler = new Handler(Looper.MainLooper);
        readonly List<ViewHolder> _holders = new List<ViewHolder>();
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        readonly Observer _observer;
        Adapter _adapter;
        LayoutManager _layout;
        RecycledViewPool _pool;
        ItemAnimator _itemAnimator;
        bool _layoutQueued;

        public RecyclerView(Context context) : this(context, null)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            _observer = new Observer(this);
            DescendantFocusability = DescendantFocusability.AfterDescendants;
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _observer = new Observer(this);
        }

        /// <summary>
        /// Fixed size and nested scrolling are only stored; they change no layout or scrolling
        /// here.
        /// </summary>
        public bool HasFixedSize { get; private set; }

        public bool NestedScrollingEnabled { get; set; } = true;

        /// <summary>
        /// This never changes by scrolling here: ScrollBy and the smooth scrolls leave it as it is.
        /// </summary>
        public int ScrollState { get; private set; }

        public int ItemDecorationCount => _decorations.Count;

        public event EventHandler<ScrollEventArgs> Scroll;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public virtual Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.UnregisterAdapterDataObserver(_observer);
                _adapter.OnDetachedFromRecyclerView(this);
            }

            Recycle(_holders.ToArray());
            _adapter = adapter;
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(_observer);
                adapter.OnAttachedToRecyclerView(this);
            }

            QueueLayout();
        }

        /// <summary>
        /// The flag is ignored: the old holders are always removed and recycled, whereas the
        /// library can keep them for the new adapter when the flag is false.
        /// </summary>
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

        public virtual LayoutManager GetLayoutManager() => _layout;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            if (layout != null)
            {
                layout.RecyclerView = this;
            }

            QueueLayout();
        }

        /// <summary>
        /// Holders never enter this pool; reuse happens only within one layout pass, so pools
        /// shared between lists share nothing here.
        /// </summary>
        public RecycledViewPool GetRecycledViewPool() => _pool ?? (_pool = new RecycledViewPool());

        public void SetRecycledViewPool(RecycledViewPool pool) => _pool = pool;

        public ItemAnimator GetItemAnimator() => _itemAnimator;

        public void SetItemAnimator(ItemAnimator animator) => _itemAnimator = animator;

        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        public void AddItemDecoration(ItemDecoration decor, int index) => _decorations.Insert(index < 0 ? _decorations.Count : index, decor);

        public void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);

        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);

        public void ClearOnScrollListeners() => _scrollListeners.Clear();

        public virtual void ScrollToPosition(int position) => _layout?.ScrollToPosition(position);

        /// <summary>
        /// There is no animation here; smooth scrolls act at once.
        /// </summary>
        public virtual void SmoothScrollToPosition(int position) => ScrollToPosition(position);

        /// <summary>
        /// Nothing moves: the deltas go unchanged to the listeners, even zero ones or ones along an
        /// axis the layout manager cannot scroll, whereas the library reports only what it actually
        /// scrolled.
        /// </summary>
        public virtual void ScrollBy(int x, int y)
        {
            foreach (var listener in _scrollListeners.ToArray())
            {
                listener.OnScrolled(this, x, y);
            }

            OnScrolled(x, y);
            Scroll?.Invoke(this, new ScrollEventArgs(this, x, y));
        }

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

        public virtual void OnScrolled(int dx, int dy)
        {
        }

        public virtual void OnScrollStateChanged(int state)
        {
        }

        public virtual void OnChildAttachedToWindow(View child)
        {
        }

        public virtual void OnChildDetachedFromWindow(View child)
        {
        }

        /// <summary>
        /// As Android asks for a layout pass when the list is attached again: what its layout
        /// manager removed while it was detached (a row of an outer list that moved) comes back.
        /// </summary>
        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            QueueLayout();
        }

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            OnChildAttachedToWindow(child);
        }

        public override void OnViewRemoved(View child)
        {
            base.OnViewRemoved(child);
            OnChildDetachedFromWindow(child);
        }

        internal void SetScrollState(int state)
        {
            if (ScrollState == state)
            {
                return;
            }

            ScrollState = state;
            OnScrollStateChanged(state);
            foreach (var listener in _scrollListeners.ToArray())
            {
                listener.OnScrollStateChanged(this, state);
            }

            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, state));
        }

        /// <summary>
        /// Every item has a holder after a layout pass, so this finds one for any valid position,
        /// whereas the library gives null for items off screen.
        /// </summary>
        public ViewHolder FindViewHolderForAdapterPosition(int position) => _holders.FirstOrDefault(h => h.AdapterPosition == position);

        /// <summary>
        /// Layout and adapter positions are always the same here; in the library they differ while
        /// adapter updates wait for the next layout.
        /// </summary>
        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);

        public ViewHolder FindViewHolderForItemId(long id) => _holders.FirstOrDefault(h => h.ItemId == id);

        public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);

        public ViewHolder FindContainingViewHolder(View view)
        {
            for (var current = view; current != null; current = current.Parent as View)
            {
                var holder = GetChildViewHolder(current);
                if (holder != null)
                {
                    return holder;
                }
            }

            return null;
        }

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);

        /// <summary>
        /// The holders of the items, in position order (after the last layout pass).
        /// </summary>
        internal IReadOnlyList<ViewHolder> Holders => _holders;

        internal void QueueLayout()
        {
            if (!_layoutQueued)
            {
                _layoutQueued = true;
                MainHandler.Post(LayoutItems);
            }
        }

        void LayoutItems()
        {
            _layoutQueued = false;
            var scrap = _holders.ToList();
            _holders.Clear();
            var count = _adapter == null || _layout == null ? 0 : _adapter.ItemCount;
            var focusedPosition = scrap.FirstOrDefault(h => h.ItemView.HasFocus)?.AdapterPosition ?? NoPosition;
            // Every item is created or reused and bound on each pass, not only the visible ones,
            // so any data change rebinds the whole list.
            for (int position = 0; position < count; position++)
            {
                var type = _adapter.GetItemViewType(position);
                // A holder is taken by view type alone, so it may be bound to a different position
                // than before, unlike the library, which first reuses the holder that showed the
                // same position.
                var holder = scrap.FirstOrDefault(h => h.ItemViewType == type);
                if (holder != null)
                {
                    scrap.Remove(holder);
                }
                else
                {
                    holder = _adapter.CreateViewHolder(this, type);
                }

                _holders.Add(holder);
                _adapter.BindViewHolder(holder, position);
            }

            Recycle(scrap.ToArray());
            for (int index = 0; index < _holders.Count; index++)
            {
                var holder = _holders[index];
                if (GetChildAt(index) == holder.ItemView)
                {
                    continue;
                }

                if (holder.ItemView.Parent == this)
                {
                    RemoveView(holder.ItemView);
                }

                AddView(holder.ItemView, index, holder.ItemView.LayoutParameters ?? _layout.GenerateDefaultLayoutParams());
                _adapter.OnViewAttachedToWindow(holder);
            }

            while (ChildCount > _holders.Count)
            {
                RemoveViewAt(ChildCount - 1);
            }

            foreach (var decoration in _decorations)
            {
                foreach (var holder in _holders)
                {
                    // Offsets are asked for with a fresh Rect that is then dropped, so decorations
                    // add no spacing here, unlike the library, which insets each child by them.
                    decoration.GetItemOffsets(new Rect(), holder.ItemView, this, new State(count));
                }
            }

            if (focusedPosition != NoPosition && !HasFocus && focusedPosition < _holders.Count)
            {
                _holders[focusedPosition].ItemView.RequestFocus();
            }

            _layout?.OnLayoutCompleted(new State(count));
        }

        void Recycle(ViewHolder[] holders)
        {
            foreach (var holder in holders)
            {
                if (holder.ItemView.Parent == this)
                {
                    RemoveView(holder.ItemView);
                    _adapter?.OnViewDetachedFromWindow(holder);
                }

                _holders.Remove(holder);
                holder.Position = NoPosition;
                _adapter?.OnViewRecycled(holder);
            }
        }

        sealed class Observer : AdapterDataObserver
        {
            readonly RecyclerView _owner;

            public Observer(RecyclerView owner)
            {
                _owner = owner;
            }

            public override void OnChanged() => _owner.QueueLayout();
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            internal int Position { get; set; } = NoPosition;

            public int AdapterPosition => Position;

            public int LayoutPosition => Position;

            public int OldPosition => NoPosition;

            public int ItemViewType { get; internal set; }

            public long ItemId { get; internal set; } = NoId;

            /// <summary>
            /// The flag is only stored; Recycle treats every holder the same.
            /// </summary>
            public bool IsRecyclable { get; private set; } = true;

            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;

            public override string ToString() => GetType().Name + "{position=" + Position + "}";
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            readonly List<AdapterDataObserver> _observers = new List<AdapterDataObserver>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; set; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoId;

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType);
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.Position = position;
                holder.ItemId = HasStableIds ? GetItemId(position) : NoId;
                // Payloads are always empty, since NotifyItemChanged drops its payload here,
                // whereas the library passes the payloads along for partial binds.
                OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Add(observer);

            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Remove(observer);

            /// <summary>
            /// Every Notify call ends here and queues one full relayout, with no item animations
            /// and no ranges, unlike the library's per-range observer callbacks.
            /// </summary>
            void Changed()
            {
                foreach (var observer in _observers.ToArray())
                {
                    observer.OnChanged();
                }
            }

            public void NotifyDataSetChanged() => Changed();

            public void NotifyItemChanged(int position) => Changed();

            public void NotifyItemChanged(int position, Java.Lang.Object payload) => Changed();

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();

            public void NotifyItemInserted(int position) => Changed();

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed();

            public void NotifyItemRemoved(int position) => Changed();

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();

            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();
        }

        public abstract partial class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged()
            {
            }
        }

        /// <summary>
        /// Arranges the items; here it keeps the scroll position that callers ask for.
        /// </summary>
        public abstract partial class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager()
            {
            }

            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            internal RecyclerView RecyclerView { get; set; }

            public int ChildCount => RecyclerView?.ChildCount ?? 0;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;

            public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);

            public virtual View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;

            public int GetPosition(View view) => RecyclerView?.GetChildAdapterPosition(view) ?? NoPosition;

            public void RemoveAllViews() => RecyclerView?.RemoveAllViews();

            public abstract LayoutParams GenerateDefaultLayoutParams();

            public virtual void ScrollToPosition(int position)
            {
            }

            public virtual void OnLayoutCompleted(State state)
            {
            }

            public virtual bool CanScrollVertically() => false;

            public virtual bool CanScrollHorizontally() => false;
        }

        public partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public abstract partial class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public partial class State : Java.Lang.Object
        {
            readonly int _itemCount;

            internal State(int itemCount)
            {
                _itemCount = itemCount;
            }

            public int ItemCount => _itemCount;
        }

        public partial class RecycledViewPool : Java.Lang.Object
        {
            readonly Dictionary<int, int> _max = new Dictionary<int, int>();

            /// <summary>
            /// The limit is stored, but nothing here reads it.
            /// </summary>
            public void SetMaxRecycledViews(int viewType, int max) => _max[viewType] = max;
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
        }

        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public partial class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(RecyclerView recyclerView, int dx, int dy)
            {
                RecyclerView = recyclerView;
                Dx = dx;
                Dy = dy;
            }

            public RecyclerView RecyclerView { get; }

            public int Dx { get; }

            public int Dy { get; }
        }

        public partial class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(RecyclerView recyclerView, int newState)
            {
                RecyclerView = recyclerView;
                NewState = newState;
            }

            public RecyclerView RecyclerView { get; }

            public int NewState { get; }
        }
    }

    /// <summary>
    /// Items in a row or column; the first and last visible positions are the first and last items
    /// (there is no viewport), and a scroll to a position is kept.
    /// </summary>
    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Orientation { get; set; }

        /// <summary>
        /// Reverse layout and stack-from-end are only stored; children are always added in position
        /// order.
        /// </summary>
        public bool ReverseLayout { get; set; }

        public bool StackFromEnd { get; set; }

        public int InitialPrefetchItemCount { get; set; } = 2;

        public int ScrolledPosition { get; private set; }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => Orientation == Horizontal
            ? new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            : new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public override void ScrollToPosition(int position) => ScrolledPosition = position;

        /// <summary>
        /// The offset is ignored; only the position is kept.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => ScrolledPosition = position;

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? RecyclerView.NoPosition : 0;

        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        public int FindLastVisibleItemPosition() => ItemCount - 1;

        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        /// <summary>
        /// The span count is only stored; items are not arranged into spans here.
        /// </summary>
        public int SpanCount { get; set; }
    }
}
