// Stand-in for Xamarin.Android's Android.Views.Window and window manager: a window keeps its flags,
// attributes and features and holds the decor view, whose content frame takes the activity's views.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }

        public SoftInput SoftInputMode { get; set; }

        public float ScreenBrightness { get; set; } = -1f;

        public float DimAmount { get; set; }

        public GravityFlags Gravity { get; set; }

        public SystemUiFlags SystemUiVisibility { get; set; }
    }

    public partial class Window : Java.Lang.Object
    {
        readonly FrameLayout _content;

        public Window(Context context)
        {
            Context = context;
            DecorView = new DecorView(context, this);
            _content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            ((ViewGroup)DecorView).AddView(_content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public Context Context { get; }

        public View DecorView { get; }

        internal ViewGroup ContentParent => _content;

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public View CurrentFocus => DecorView.FindFocus();

        public Drawable BackgroundDrawable { get; private set; }

        public Color StatusBarColor { get; set; }

        public Color NavigationBarColor { get; set; }

        public bool HasFeature(WindowFeatures feature) => (_features & (1 << (int)feature)) != 0;

        int _features;

        /// <summary>
        /// Unlike Android, which throws once content has been added, this stub accepts a feature at
        /// any time, always returns true and only sets the feature's bit.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            _features |= 1 << (int)featureId;
            return true;
        }

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);

        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        public void SetBackgroundDrawableResource(int resId) => BackgroundDrawable = Context.Resources.GetDrawable(resId);

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

        public Format PixelFormat { get; private set; } = Format.Opaque;

        public void SetFormat(Format format) => PixelFormat = format;

        public View FindViewById(int id) => DecorView.FindViewById(id);

        public void SetContentView(View view)
        {
            SetContentView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            _content.RemoveAllViews();
            _content.AddView(view, @params);
        }

        public void SetContentView(int layoutResID)
        {
            _content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, _content, true);
        }

        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            _content.AddView(view, @params);
        }

        internal bool SuperDispatchKeyEvent(KeyEvent e) => DecorView.DispatchKeyEvent(e);

        internal bool IsShowing { get; private set; }

        /// <summary>
        /// Puts the window on the screen (attaches its views) or takes it off.
        /// </summary>
        internal void Show(bool showing)
        {
            if (showing == IsShowing)
            {
                return;
            }

            IsShowing = showing;
            if (showing)
            {
                DecorView.DispatchAttachedToWindow();

                // As Android's view root does on a window's first layout out of touch mode: with
                // nothing focused, the first focusable view takes the focus (once the lists have
                // laid out the items queued so far).
                new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
                {
                    if (IsShowing && CurrentFocus == null)
                    {
                        ((ViewGroup)DecorView).FocusSearch(null, FocusSearchDirection.Forward)?.RequestFocus();
                    }
                });
            }
            else
            {
                DecorView.DispatchDetachedFromWindow();
            }
        }
    }

    /// <summary>
    /// The top view of a window.
    /// </summary>
    internal sealed class DecorView : FrameLayout
    {
        public DecorView(Context context, Window window) : base(context)
        {
            Window = window;
        }

        public Window Window { get; }
    }

    public partial interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>
    /// The screen: its size from the display metrics.
    /// </summary>
    public partial class Display : Java.Lang.Object
    {
        readonly DisplayMetrics _metrics;

        internal Display(DisplayMetrics metrics)
        {
            _metrics = metrics;
        }

        public int DisplayId => 0;

        public string Name => "Built-in Screen";

        public void GetSize(Point outSize) => outSize.Set(_metrics.WidthPixels, _metrics.HeightPixels);

        /// <summary>
        /// On Android the real size also counts the areas of the system bars, which the size from
        /// GetSize leaves out; this stub gives the same metrics size from both.
        /// </summary>
        public void GetRealSize(Point outSize) => GetSize(outSize);

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = _metrics.WidthPixels;
            outMetrics.HeightPixels = _metrics.HeightPixels;
            outMetrics.Density = _metrics.Density;
            outMetrics.ScaledDensity = _metrics.ScaledDensity;
            outMetrics.DensityDpi = _metrics.DensityDpi;
            outMetrics.Xdpi = _metrics.Xdpi;
            outMetrics.Ydpi = _metrics.Ydpi;
        }
    }

    /// <summary>
    /// The window manager of the process: the screen, and views added as windows of their own.
    /// </summary>
    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public WindowManager(DisplayMetrics metrics)
        {
            DefaultDisplay = new Display(metrics);
        }

        public Display DefaultDisplay { get; }

        /// <summary>
        /// Unlike Android's window manager, this stub makes no window and does no layout or
        /// drawing: it only stores the parameters and dispatches the attach to the view.
        /// </summary>
        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            view.DispatchAttachedToWindow();
        }

        public void RemoveView(View view) => view.DispatchDetachedFromWindow();

        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) => view.LayoutParameters = @params;
    }
}

namespace Android.Views
{
    /// <summary>
    /// A drawing surface (of a video output); nothing is drawn here.
    /// </summary>
    public partial class Surface : Java.Lang.Object
    {
        /// <summary>
        /// This stub always reports true, unlike Android, where a surface that has been released or
        /// not yet created is not valid.
        /// </summary>
        public bool IsValid => true;
    }
}
