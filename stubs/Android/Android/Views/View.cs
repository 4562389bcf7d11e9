// Stand-in for Xamarin.Android's Android.Views.View: a view keeps its id, state, layout parameters,
// padding and listeners; clicks, keys, touches and focus moves reach the listeners and events. It
// reads the common attributes of its layout element (id, visibility, enabled, focusable, tag, …).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Java.Lang;

namespace Android.Views
{
    public partial interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }

        View FocusSearch(View focused, FocusSearchDirection direction);

        void RequestLayout();
    }

    public partial class View : Java.Lang.Object, KeyEvent.ICallback
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);

        readonly Dictionary<int, Java.Lang.Object> _keyedTags = new Dictionary<int, Java.Lang.Object>();
        ViewStates _visibility;
        bool _enabled = true;
        bool _selected;
        bool _activated;
        bool _focusable;
        bool _isFocused;
        IOnClickListener _onClick;
        IOnLongClickListener _onLongClick;
        IOnFocusChangeListener _onFocusChange;
        IOnKeyListener _onKey;
        IOnTouchListener _onTouch;
        ViewTreeObserver _observer;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
            if (attrs != null)
            {
                ApplyAttributes(attrs);
            }
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public const int NoId = -1;

        public Context Context { get; }

        public Resources Resources => Context?.Resources ?? Resources.App;

        public virtual int Id { get; set; } = NoId;

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View parent)
                {
                    view = parent;
                }

                return view;
            }
        }

        public virtual ViewStates Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility == value)
                {
                    return;
                }

                _visibility = value;
                if (value != ViewStates.Visible && HasFocus)
                {
                    FindFocus()?.ClearFocus();
                }
                else if (value == ViewStates.Visible && IsAttachedToWindow && RootView.FindFocus() == null)
                {
                    // As Android's view root does out of touch mode: a view that comes into sight
                    // while nothing in its window has the focus takes it (or a view within it).
                    RequestFocus();
                }

                OnVisibilityChanged(this, value);
            }
        }

        public virtual bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public virtual bool Activated
        {
            get { return _activated; }
            set { _activated = value; }
        }

        public bool Focusable
        {
            get { return _focusable; }
            set
            {
                _focusable = value;
                if (!value && _isFocused)
                {
                    ClearFocus();
                }
            }
        }

        public bool FocusableInTouchMode { get; set; }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public virtual float Alpha { get; set; } = 1f;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float Rotation { get; set; }

        public float Elevation { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public string ContentDescription { get; set; }

        public bool KeepScreenOn { get; set; }

        public bool Pressed { get; set; }

        public bool DuplicateParentStateEnabled { get; set; }

        public bool VerticalFadingEdgeEnabled { get; set; }

        public float TranslationZ { get; set; }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        /// <summary>
        /// The system UI flags that the view asks for; a change is told to SystemUiVisibilityChange.
        /// </summary>
        public StatusBarVisibility SystemUiVisibility
        {
            get { return _systemUiVisibility; }
            set
            {
                _systemUiVisibility = value;
                // Android calls the change listener when the window's system UI state changes, not
                // from the setter. Here every assignment raises the event at once, even one that
                // changes nothing.
                SystemUiVisibilityChange?.Invoke(this, new SystemUiVisibilityChangeEventArgs(value));
            }
        }

        StatusBarVisibility _systemUiVisibility;

        static int _nextGeneratedId = 1;

        /// <summary>
        /// An id for a view made in code, apart from the resource ids.
        /// </summary>
        public static int GenerateViewId()
        {
            // Android's first generated id is 1, and its counter wraps before it reaches the range
            // that resource ids use. Here the first id is 2 and the counter only grows.
            return System.Threading.Interlocked.Increment(ref _nextGeneratedId);
        }

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        public void SetFadingEdgeLength(int length)
        {
        }

        public void GetLocationOnScreen(int[] location)
        {
            // Android sums the positions and translations of all ancestors into screen
            // coordinates; this stub gives only the view's Left and Top within its parent.
            location[0] = Left;
            location[1] = Top;
        }

        public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);

        public int Left { get; private set; }

        public int Top { get; private set; }

        public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);

        public void PostInvalidate()
        {
        }

        /// <summary>
        /// A view animation: the view takes its end state (nothing is drawn).
        /// </summary>
        public void StartAnimation(Android.Views.Animations.Animation animation) => animation?.Run(this);

        /// <summary>
        /// A token of the window that the view is in (null when detached).
        /// </summary>
        public IBinder WindowToken => IsAttachedToWindow ? RootView.WindowTokenBinder : null;

        Binder _windowToken;

        Binder WindowTokenBinder => _windowToken ?? (_windowToken = new Binder());

        /// <summary>
        /// Android's base OnMeasure sets a size from the measure specs and the minimum size; here
        /// it does nothing, so a plain view keeps its current width and height.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            // Android keeps the measured size apart from the size that Layout gives; this stub
            // writes both into Width and Height, so MeasuredWidth and Width are always equal.
            Width = measuredWidth;
            Height = measuredHeight;
        }

        public event EventHandler<SystemUiVisibilityChangeEventArgs> SystemUiVisibilityChange;

        public int NextFocusDownId { get; set; } = NoId;

        public int NextFocusUpId { get; set; } = NoId;

        public int NextFocusLeftId { get; set; } = NoId;

        public int NextFocusRightId { get; set; } = NoId;

        public int NextFocusForwardId { get; set; } = NoId;

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public Drawable Background { get; set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int MeasuredWidth => Width;

        public int MeasuredHeight => Height;

        public bool IsAttachedToWindow { get; private set; }

        /// <summary>
        /// Android reports touch mode after touch input; this stub always reports false, so the
        /// rules for focus outside touch mode always hold.
        /// </summary>
        public bool IsInTouchMode => false;

        public bool IsFocused => _isFocused;

        public virtual bool HasFocus => _isFocused;

        /// <summary>
        /// Whether this view and its ancestors are visible.
        /// </summary>
        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent as View)
                {
                    if (view._visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Android gives a detached view no handler, or null, and queues Post calls until the view
        /// is attached. This stub always uses the main looper's handler, so posted work runs even
        /// while the view is detached.
        /// </summary>
        public Handler Handler => MainHandler;

        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                var root = RootView;
                // Android gives a detached view a temporary observer and merges its listeners into
                // the window's observer on attach. Here each root view keeps its own observer, so
                // listeners added before the view joins another tree stay on the old root.
                return root._observer ?? (root._observer = new ViewTreeObserver());
            }
        }

        EventHandler _click;

        /// <summary>
        /// Attaching a click handler makes the view clickable, as a click listener does.
        /// </summary>
        public event EventHandler Click
        {
            add
            {
                _click += value;
                Clickable = true;
            }
            remove { _click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<KeyEventArgs> KeyPress;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Resources.GetDrawable(resid);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public Java.Lang.Object GetTag(int key)
        {
            return _keyedTags.TryGetValue(key, out var tag) ? tag : null;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            // Android throws when the key is not an application resource id; this stub takes any
            // integer key.
            _keyedTags[key] = tag;
        }

        public void SetOnClickListener(IOnClickListener listener)
        {
            _onClick = listener;
            Clickable |= listener != null;
        }

        public void SetOnLongClickListener(IOnLongClickListener listener)
        {
            _onLongClick = listener;
            LongClickable |= listener != null;
        }

        public IOnFocusChangeListener OnFocusChangeListener
        {
            get { return _onFocusChange; }
            set { _onFocusChange = value; }
        }

        public void SetOnFocusChangeListener(IOnFocusChangeListener listener)
        {
            _onFocusChange = listener;
        }

        public void SetOnKeyListener(IOnKeyListener listener)
        {
            _onKey = listener;
        }

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            _onTouch = listener;
        }

        /// <summary>
        /// Runs the click listener and the Click event; true when one of them was there.
        /// </summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            if (_onClick != null)
            {
                _onClick.OnClick(this);
                handled = true;
            }

            // In Xamarin.Android the Click event works through the single click listener, so
            // SetOnClickListener replaces its handlers. Here the listener and the event are kept
            // apart, and a click runs both.
            if (_click != null)
            {
                _click(this, EventArgs.Empty);
                handled = true;
            }

            return handled;
        }

        public bool CallOnClick()
        {
            return PerformClick();
        }

        public virtual bool PerformLongClick()
        {
            if (_onLongClick != null && _onLongClick.OnLongClick(this))
            {
                // When neither the listener nor the event handles a long click, Android tries to
                // show the context menu; this stub returns false.
                return true;
            }

            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        /// <summary>
        /// A key reaches the key listener, then the KeyPress event, then OnKeyDown/OnKeyUp.
        /// </summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (_onKey != null && _enabled && _onKey.OnKey(this, e.KeyCode, e))
            {
                return true;
            }

            if (KeyPress != null && _enabled)
            {
                var args = new KeyEventArgs(true, e.KeyCode, e);
                KeyPress(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }

            return e.Dispatch(this);
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Android consumes a confirm key on a disabled view, reacts only to the first Down
            // (repeat count 0), and starts the long-press timer. This stub returns false when the
            // view is disabled and ignores repeats.
            return IsConfirmKey(keyCode) && _enabled && (Clickable || LongClickable);
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            // Android clicks only when the down key pressed the view, no long press fired, and the
            // event is not canceled. Here any confirm key Up on an enabled, clickable view clicks.
            if (IsConfirmKey(keyCode) && _enabled && Clickable)
            {
                PerformClick();
                return true;
            }

            return false;
        }

        static bool IsConfirmKey(Keycode keyCode)
        {
            return keyCode == Keycode.DpadCenter || keyCode == Keycode.Enter || keyCode == Keycode.NumpadEnter || keyCode == Keycode.ButtonA;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (_onTouch != null && _enabled && _onTouch.OnTouch(this, e))
            {
                return true;
            }

            if (Touch != null && _enabled)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }

            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Android clicks on Up only after a Down pressed the view and the pointer stayed
            // inside it. Here any Up on an enabled, clickable view clicks, with no Down needed.
            if (_enabled && Clickable && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }

            return Clickable || LongClickable;
        }

        /// <summary>
        /// Whether focus can be given to this view: focusable, enabled and shown.
        /// </summary>
        internal bool CanTakeFocus => _focusable && _enabled && IsShown;

        public bool RequestFocus()
        {
            return RequestFocus(FocusSearchDirection.Down);
        }

        public virtual bool RequestFocus(FocusSearchDirection direction)
        {
            return RequestFocus(direction, null);
        }

        public virtual bool RequestFocus(FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            return TakeFocus(direction);
        }

        internal bool TakeFocus(FocusSearchDirection direction)
        {
            if (!CanTakeFocus)
            {
                return false;
            }

            if (_isFocused)
            {
                return true;
            }

            var old = RootView.FindFocus();
            old?.LoseFocus(direction);
            _isFocused = true;
            for (View child = this; child.Parent is ViewGroup parent; child = parent)
            {
                parent.RequestChildFocus(child, this);
            }

            OnFocusChanged(true, direction, null);
            ViewTreeObserver.RaiseGlobalFocusChange(old, this);
            return true;
        }

        public virtual void ClearFocus()
        {
            if (_isFocused)
            {
                // Outside touch mode, Android then has the root give focus to its first focusable
                // view; this stub leaves the window with no focused view.
                LoseFocus(FocusSearchDirection.Forward);
                ViewTreeObserver.RaiseGlobalFocusChange(this, null);
            }
        }

        internal void LoseFocus(FocusSearchDirection direction)
        {
            _isFocused = false;
            for (View child = this; child.Parent is ViewGroup parent && parent.FocusedChild == child; child = parent)
            {
                parent.FocusedChild = null;
            }

            OnFocusChanged(false, direction, null);
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            _onFocusChange?.OnFocusChange(this, gainFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
        }

        public virtual View FindFocus()
        {
            return _isFocused ? this : null;
        }

        /// <summary>
        /// The view that focus moves to: the parent chain decides (ViewGroup.FocusSearch).
        /// </summary>
        public virtual View FocusSearch(FocusSearchDirection direction)
        {
            return Parent?.FocusSearch(this, direction);
        }

        internal int NextFocusId(FocusSearchDirection direction)
        {
            switch (direction)
            {
                case FocusSearchDirection.Down: return NextFocusDownId;
                case FocusSearchDirection.Up: return NextFocusUpId;
                case FocusSearchDirection.Left: return NextFocusLeftId;
                case FocusSearchDirection.Right: return NextFocusRightId;
                case FocusSearchDirection.Forward: return NextFocusForwardId;
                default: return NoId;
            }
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public View FindViewWithTag(Java.Lang.Object tag)
        {
            return tag == null ? null : FindViewWithTagTraversal(tag);
        }

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            return tag.Equals(Tag) ? this : null;
        }

        public bool Post(Action action) => MainHandler.Post(action);

        public bool Post(IRunnable action) => MainHandler.Post(action);

        public bool PostDelayed(Action action, long delayMillis) => MainHandler.PostDelayed(action, delayMillis);

        public bool PostDelayed(IRunnable action, long delayMillis) => MainHandler.PostDelayed(action, delayMillis);

        public bool RemoveCallbacks(Action action)
        {
            MainHandler.RemoveCallbacks(action);
            return true;
        }

        public bool RemoveCallbacks(IRunnable action)
        {
            MainHandler.RemoveCallbacks(action);
            return true;
        }

        public ViewPropertyAnimator Animate()
        {
            // Android returns one animator per view, so Cancel on a later Animate() also stops
            // earlier calls. Here each call makes a new animator, and Cancel reaches only its own
            // end action.
            return new ViewPropertyAnimator(this);
        }

        public virtual void Invalidate()
        {
        }

        /// <summary>
        /// Android passes a layout request up through the parent chain; this stub does nothing, and
        /// the parent is not told.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        public void ForceLayout()
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Android skips OnMeasure when nothing changed, and it throws if OnMeasure did not
            // call SetMeasuredDimension. This stub calls OnMeasure every time and checks nothing.
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
        }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        protected virtual void OnFinishInflate()
        {
        }

        internal void FinishInflate()
        {
            OnFinishInflate();
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow)
            {
                return;
            }

            IsAttachedToWindow = true;
            OnAttachedToWindow();
            // The window lays out what it holds: a view is measured once it is attached.
            Measure(0, 0);
            ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow)
            {
                return;
            }

            IsAttachedToWindow = false;
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        /// <summary>
        /// Applies the common attributes of the view's layout element.
        /// </summary>
        void ApplyAttributes(IAttributeSet attrs)
        {
            const string Ns = Resources.AndroidNamespace;
            Id = attrs.GetAttributeResourceValue(Ns, "id", NoId);
            switch (attrs.GetAttributeValue(Ns, "visibility"))
            {
                case "invisible": _visibility = ViewStates.Invisible; break;
                case "gone": _visibility = ViewStates.Gone; break;
            }

            _enabled = attrs.GetAttributeBooleanValue(Ns, "enabled", true);
            _focusable = attrs.GetAttributeBooleanValue(Ns, "focusable", _focusable);
            FocusableInTouchMode = attrs.GetAttributeBooleanValue(Ns, "focusableInTouchMode", false);
            Clickable = attrs.GetAttributeBooleanValue(Ns, "clickable", Clickable);
            LongClickable = attrs.GetAttributeBooleanValue(Ns, "longClickable", LongClickable);
            _selected = attrs.GetAttributeBooleanValue(Ns, "selected", false);
            Alpha = attrs.GetAttributeFloatValue(Ns, "alpha", 1f);
            ContentDescription = Resources.ResolveText(attrs.GetAttributeValue(Ns, "contentDescription"));
            var tag = Resources.ResolveText(attrs.GetAttributeValue(Ns, "tag"));
            Tag = tag;
            NextFocusDownId = attrs.GetAttributeResourceValue(Ns, "nextFocusDown", NoId);
            NextFocusUpId = attrs.GetAttributeResourceValue(Ns, "nextFocusUp", NoId);
            NextFocusLeftId = attrs.GetAttributeResourceValue(Ns, "nextFocusLeft", NoId);
            // Android also reads nextFocusForward from the layout; this stub leaves
            // NextFocusForwardId at NoId.
            NextFocusRightId = attrs.GetAttributeResourceValue(Ns, "nextFocusRight", NoId);
            var padding = attrs.GetAttributeValue(Ns, "padding");
            var all = padding == null ? 0 : (int)Resources.ParseDimension(padding);
            // In Android a padding attribute overrides the per-side paddings. Here the per-side
            // attributes win, and padding only fills the sides that are not given.
            SetPadding(Dimension(attrs, "paddingLeft", all), Dimension(attrs, "paddingTop", all), Dimension(attrs, "paddingRight", all), Dimension(attrs, "paddingBottom", all));
            var background = attrs.GetAttributeValue(Ns, "background");
            if (background != null && background.StartsWith("#", StringComparison.Ordinal))
            {
                Background = new ColorDrawable(Color.ParseColor(background));
            }
            else if (Resources.ReferenceId(background) != 0)
            {
                Background = Resources.GetDrawable(Resources.ReferenceId(background));
            }
        }

        int Dimension(IAttributeSet attrs, string name, int defaultValue)
        {
            var value = attrs.GetAttributeValue(Resources.AndroidNamespace, name);
            return value == null ? defaultValue : (int)Resources.ParseDimension(value);
        }

        public override string ToString()
        {
            var name = Id != NoId && Id != 0 && ResourceIdManager.TryGetName(Id, out _, out var entry) ? " app:id/" + entry : string.Empty;
            return GetType().FullName + "{" + (_visibility == ViewStates.Visible ? "V" : _visibility == ViewStates.Invisible ? "I" : "G") + (_isFocused ? "F" : ".") + (_enabled ? "E" : ".") + (_selected ? "S" : ".") + name + "}";
        }

        public partial interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public partial interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public partial interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public partial interface IOnKeyListener : IJavaObject
        {
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        public partial interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public partial class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
            {
                Handled = handled;
                KeyCode = keyCode;
                Event = e;
            }

            public bool Handled { get; set; }

            public Keycode KeyCode { get; }

            public KeyEvent Event { get; }
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public partial class SystemUiVisibilityChangeEventArgs : EventArgs
        {
            public SystemUiVisibilityChangeEventArgs(StatusBarVisibility visibility)
            {
                Visibility = visibility;
            }

            public StatusBarVisibility Visibility { get; }
        }

        public partial class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView)
            {
                AttachedView = attachedView;
            }

            public View AttachedView { get; }
        }

        public partial class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; }
        }
    }

    /// <summary>
    /// Observes a view tree; here it tells of focus moving between its views.
    /// </summary>
    public sealed partial class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler<GlobalFocusChangeEventArgs> GlobalFocusChange;

        readonly List<IOnGlobalFocusChangeListener> _focusListeners = new List<IOnGlobalFocusChangeListener>();

        /// <summary>
        /// Android's observer stops being alive once it is merged into a window's observer; here
        /// IsAlive is always true.
        /// </summary>
        public bool IsAlive => true;

        public void AddOnGlobalFocusChangeListener(IOnGlobalFocusChangeListener listener) => _focusListeners.Add(listener);

        public void RemoveOnGlobalFocusChangeListener(IOnGlobalFocusChangeListener listener) => _focusListeners.Remove(listener);

        internal void RaiseGlobalFocusChange(View oldFocus, View newFocus)
        {
            foreach (var listener in _focusListeners.ToArray())
            {
                listener.OnGlobalFocusChanged(oldFocus, newFocus);
            }

            GlobalFocusChange?.Invoke(this, new GlobalFocusChangeEventArgs(oldFocus, newFocus));
        }

        public partial interface IOnGlobalFocusChangeListener : IJavaObject
        {
            void OnGlobalFocusChanged(View oldFocus, View newFocus);
        }

        public partial class GlobalFocusChangeEventArgs : EventArgs
        {
            public GlobalFocusChangeEventArgs(View oldFocus, View newFocus)
            {
                OldFocus = oldFocus;
                NewFocus = newFocus;
            }

            public View OldFocus { get; }

            public View NewFocus { get; }
        }
    }

    /// <summary>
    /// Animates view properties: the end values apply at Start; the end action runs after the duration.
    /// </summary>
    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;
        readonly List<Action<View>> _changes = new List<Action<View>>();
        long _duration = 300;
        long _startDelay;
        Action _endAction;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        ViewPropertyAnimator Change(Action<View> change)
        {
            _changes.Add(change);
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(v => v.Alpha = value);

        public ViewPropertyAnimator TranslationX(float value) => Change(v => v.TranslationX = value);

        public ViewPropertyAnimator TranslationY(float value) => Change(v => v.TranslationY = value);

        public ViewPropertyAnimator ScaleX(float value) => Change(v => v.ScaleX = value);

        public ViewPropertyAnimator ScaleY(float value) => Change(v => v.ScaleY = value);

        public ViewPropertyAnimator Rotation(float value) => Change(v => v.Rotation = value);

        public ViewPropertyAnimator SetDuration(long duration)
        {
            _duration = duration;
            return this;
        }

        public ViewPropertyAnimator SetStartDelay(long startDelay)
        {
            _startDelay = startDelay;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Action action)
        {
            _endAction = action;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(IRunnable runnable)
        {
            _endAction = runnable.Run;
            return this;
        }

        public void Start()
        {
            // Android starts the animation by itself on the next frame, without Start, and changes
            // values over the duration. Here nothing changes until Start, and then the end values
            // apply at once, even during the start delay.
            foreach (var change in _changes)
            {
                change(_view);
            }

            if (_endAction != null)
            {
                _view.PostDelayed(_endAction, _startDelay + _duration);
            }
        }

        public void Cancel()
        {
            if (_endAction != null)
            {
                _view.RemoveCallbacks(_endAction);
            }
        }
    }
}
