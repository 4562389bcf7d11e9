// Stand-in for Xamarin.Android's Android.Views.ViewGroup and its layout parameters: a view group
// keeps its children in order with their layout parameters, passes keys to the focused child and
// finds the next focusable view by direction (FocusFinder) or in tree order.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);

        void RemoveView(View view);

        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    public partial class ViewGroup : View, IViewParent, IViewManager
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            switch (attrs?.GetAttributeValue(Resources.AndroidNamespace, "descendantFocusability"))
            {
                case "afterDescendants": DescendantFocusability = DescendantFocusability.AfterDescendants; break;
                case "blocksDescendants": DescendantFocusability = DescendantFocusability.BlockDescendants; break;
            }
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        public View FocusedChild { get; internal set; }

        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        public bool ClipChildren { get; set; } = true;

        public bool ClipToPadding { get; set; } = true;

        public override bool HasFocus => IsFocused || FocusedChild != null;

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return _children.IndexOf(child);
        }

        public virtual void AddView(View child) => AddView(child, -1, null);

        public virtual void AddView(View child, int index) => AddView(child, index, null);

        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        /// <summary>
        /// Adds the child at the index (at the end for -1) with the parameters (its own or the default ones).
        /// </summary>
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            }

            @params = @params ?? child.LayoutParameters ?? GenerateDefaultLayoutParams();
            child.LayoutParameters = CheckLayoutParams(@params) ? @params : GenerateLayoutParams(@params);
            child.Parent = this;
            // An index past the end is clamped to the end here, unlike Android, whose addView
            // throws IndexOutOfBoundsException when the index is greater than the child count. A
            // negative index appends in both.
            _children.Insert(index < 0 || index > _children.Count ? _children.Count : index, child);
            if (child.HasFocus)
            {
                // As Android does: a child that holds the focus takes this view's focus path.
                var focused = child.FindFocus();
                for (View holder = child; holder.Parent is ViewGroup parent; holder = parent)
                {
                    parent.RequestChildFocus(holder, focused);
                }
            }

            OnViewAdded(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
            if (IsAttachedToWindow)
            {
                child.DispatchAttachedToWindow();
            }
        }

        public virtual void RemoveView(View view)
        {
            RemoveViewAt(_children.IndexOf(view));
        }

        public virtual void RemoveViewAt(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                return;
            }

            var child = _children[index];
            if (child.HasFocus)
            {
                child.FindFocus()?.ClearFocus();
            }

            _children.RemoveAt(index);
            if (IsAttachedToWindow)
            {
                child.DispatchDetachedFromWindow();
            }

            child.Parent = null;
            OnViewRemoved(child);
            ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, child));
        }

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0)
            {
                RemoveViewAt(_children.Count - 1);
            }
        }

        public void RemoveViews(int start, int count)
        {
            for (int i = 0; i < count; i++)
            {
                RemoveViewAt(start);
            }
        }

        public void UpdateViewLayout(View view, LayoutParams @params)
        {
            // This stub only assigns the parameters. Android's updateViewLayout throws
            // IllegalArgumentException when CheckLayoutParams rejects them or when the view is not
            // a child of this group.
            view.LayoutParameters = @params;
        }

        public virtual void BringChildToFront(View child)
        {
            if (_children.Remove(child))
            {
                _children.Add(child);
            }
        }

        /// <summary>
        /// A child (or a view within it) took the focus.
        /// </summary>
        public virtual void RequestChildFocus(View child, View focused)
        {
            // As Android does: a view that held the focus through another child loses it (one
            // added to the window with a focus of its own takes it over).
            if (FocusedChild != null && FocusedChild != child)
            {
                FocusedChild.FindFocus()?.LoseFocus(FocusSearchDirection.Forward);
            }

            FocusedChild = child;
        }

        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;

        /// <summary>
        /// The empty body leaves the rectangle unchanged, unlike Android, which offsets it from the
        /// descendant's coordinates into this group's.
        /// </summary>
        public void OffsetDescendantRectToMyCoords(View descendant, Android.Graphics.Rect rect)
        {
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p)
        {
            return p;
        }

        protected virtual bool CheckLayoutParams(LayoutParams p)
        {
            return p != null;
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (IsFocused)
            {
                return base.DispatchKeyEvent(e);
            }

            return FocusedChild != null && FocusedChild.DispatchKeyEvent(e);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public override View FindFocus()
        {
            return IsFocused ? this : FocusedChild?.FindFocus();
        }

        public override void ClearFocus()
        {
            if (IsFocused)
            {
                base.ClearFocus();
            }
            else
            {
                FocusedChild?.ClearFocus();
            }
        }

        /// <summary>
        /// Focus goes to this group or its children as DescendantFocusability says.
        /// </summary>
        public override bool RequestFocus(FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
        {
            switch (DescendantFocusability)
            {
                case DescendantFocusability.BlockDescendants:
                    return TakeFocus(direction);
                case DescendantFocusability.AfterDescendants:
                    return OnRequestFocusInDescendants(direction, previouslyFocusedRect) || TakeFocus(direction);
                default:
                    return TakeFocus(direction) || OnRequestFocusInDescendants(direction, previouslyFocusedRect);
            }
        }

        protected virtual bool OnRequestFocusInDescendants(FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
        {
            var children = direction == FocusSearchDirection.Backward || direction == FocusSearchDirection.Up || direction == FocusSearchDirection.Left
                ? Enumerable.Reverse(_children)
                : _children;
            return children.Any(child => child.Visibility == ViewStates.Visible && child.RequestFocus(direction, previouslyFocusedRect));
        }

        /// <summary>
        /// The parent decides; the root finds the view a NextFocus id names, else up, down, left or
        /// right from a focused view the nearest focusable view that way (FocusFinder), else the
        /// next focusable view in tree order (forward: the next one; backward: the one before).
        /// </summary>
        public virtual View FocusSearch(View focused, FocusSearchDirection direction)
        {
            if (Parent != null)
            {
                return Parent.FocusSearch(focused, direction);
            }

            var named = focused?.NextFocusId(direction) ?? NoId;
            if (named != NoId)
            {
                var target = FindViewById(named);
                if (target != null && target.CanTakeFocus)
                {
                    return target;
                }
            }

            if (focused != null && direction != FocusSearchDirection.Forward && direction != FocusSearchDirection.Backward)
            {
                return FocusFinder.Instance.FindNextFocus(this, focused, direction);
            }

            var focusables = new List<View>();
            AddFocusables(focusables);
            var index = focused == null ? -1 : focusables.IndexOf(focused);
            var backwards = direction == FocusSearchDirection.Backward || direction == FocusSearchDirection.Up || direction == FocusSearchDirection.Left;
            if (index < 0)
            {
                return focusables.Count == 0 ? null : backwards ? focusables[focusables.Count - 1] : focusables[0];
            }

            index += backwards ? -1 : 1;
            return index >= 0 && index < focusables.Count ? focusables[index] : null;
        }

        /// <summary>
        /// The views of this tree that can take focus, in tree order.
        /// </summary>
        public void AddFocusables(IList<View> views)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }

            if (DescendantFocusability != DescendantFocusability.AfterDescendants && CanTakeFocus)
            {
                views.Add(this);
            }

            if (DescendantFocusability != DescendantFocusability.BlockDescendants)
            {
                foreach (var child in _children)
                {
                    if (child is ViewGroup group)
                    {
                        group.AddFocusables(views);
                    }
                    else if (child.CanTakeFocus)
                    {
                        views.Add(child);
                    }
                }
            }

            if (DescendantFocusability == DescendantFocusability.AfterDescendants && CanTakeFocus)
            {
                views.Add(this);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            return base.FindViewWithTagTraversal(tag) ?? _children.Select(c => c.FindViewWithTagTraversal(tag)).FirstOrDefault(v => v != null);
        }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in _children.ToArray())
            {
                child.DispatchAttachedToWindow();
            }
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in _children.ToArray())
            {
                child.DispatchDetachedFromWindow();
            }

            base.DispatchDetachedFromWindow();
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
            {
                Width = source.Width;
                Height = source.Height;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                Width = Size(c, attrs, "layout_width");
                Height = Size(c, attrs, "layout_height");
            }

            public int Width { get; set; }

            public int Height { get; set; }

            static int Size(Context c, IAttributeSet attrs, string name)
            {
                var value = attrs?.GetAttributeValue(Resources.AndroidNamespace, name);
                switch (value)
                {
                    // A missing layout_width or layout_height gives WrapContent in this stub.
                    // Android throws a RuntimeException asking for the attribute.
                    case null:
                    case "wrap_content": return WrapContent;
                    case "match_parent":
                    case "fill_parent": return MatchParent;
                    default: return (int)(c?.Resources ?? Resources.App).ParseDimension(value);
                }
            }

            internal static int Dimension(Context c, IAttributeSet attrs, string name, int defaultValue)
            {
                var value = attrs?.GetAttributeValue(Resources.AndroidNamespace, name);
                return value == null ? defaultValue : (int)(c?.Resources ?? Resources.App).ParseDimension(value);
            }

            /// <summary>
            /// Gravity from "center|top"-style text.
            /// </summary>
            internal static GravityFlags ParseGravity(string value)
            {
                var gravity = GravityFlags.NoGravity;
                foreach (var part in (value ?? string.Empty).Split('|'))
                {
                    var name = string.Concat(part.Trim().Split('_').Select(w => w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1)));
                    if (Enum.TryParse<GravityFlags>(name, out var flag))
                    {
                        gravity |= flag;
                    }
                }

                return gravity;
            }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams margins)
                {
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
                }
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var all = Dimension(c, attrs, "layout_margin", 0);
                SetMargins(Dimension(c, attrs, "layout_marginLeft", Dimension(c, attrs, "layout_marginStart", all)), Dimension(c, attrs, "layout_marginTop", all),
                    Dimension(c, attrs, "layout_marginRight", Dimension(c, attrs, "layout_marginEnd", all)), Dimension(c, attrs, "layout_marginBottom", all));
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            /// <summary>
            /// Start and end are plain aliases for left and right here, whatever the layout
            /// direction. In Android they are kept apart from left and right and resolved by layout
            /// direction, so right-to-left layouts map start to the right margin.
            /// </summary>
            public int MarginStart
            {
                get { return LeftMargin; }
                set { LeftMargin = value; }
            }

            public int MarginEnd
            {
                get { return RightMargin; }
                set { RightMargin = value; }
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public partial class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }

        public partial class ChildViewRemovedEventArgs : EventArgs
        {
            public ChildViewRemovedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }
    }
}
