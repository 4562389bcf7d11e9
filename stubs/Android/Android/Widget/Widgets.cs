// Stand-in for Xamarin.Android's Android.Widget image, progress and toast widgets: an image view
// keeps what it shows (a resource, drawable or bitmap), a progress bar its progress, a seek bar
// tells its listeners; a toast is handed to the host to show.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr, 0)
        {
            var src = Resources.ReferenceId(attrs?.GetAttributeValue(Resources.AndroidNamespace, "src"));
            if (src != 0)
            {
                Drawable = Resources.GetDrawable(src);
            }
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        public ScaleType ImageScaleType { get; private set; }

        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable(resId);

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public virtual void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);

        public void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

        public ScaleType GetScaleType() => ImageScaleType ?? ScaleType.FitCenter;

        public override string ToString() => base.ToString() + (Drawable == null ? string.Empty : " [" + Drawable + "]");

        public sealed partial class ScaleType : Java.Lang.Object
        {
            ScaleType(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static ScaleType Center { get; } = new ScaleType("CENTER");

            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");

            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");

            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");

            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");

            public override string ToString() => Name;
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : this(context, null)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs, 0)
        {
            Focusable = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "focusable", true) ?? true;
            Clickable = true;
        }

        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class ProgressBar : View
    {
        int _progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr, 0)
        {
            Max = attrs?.GetAttributeIntValue(Resources.AndroidNamespace, "max", 100) ?? 100;
            _progress = attrs?.GetAttributeIntValue(Resources.AndroidNamespace, "progress", 0) ?? 0;
            Indeterminate = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "indeterminate", false) ?? false;
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Setting Max leaves a progress already above it untouched, unlike Android's setMax, which
        /// lowers the progress to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;

        public bool Indeterminate { get; set; }

        public int SecondaryProgress { get; set; }

        public virtual int Progress
        {
            get { return _progress; }
            set { SetProgress(value, false); }
        }

        internal virtual void SetProgress(int progress, bool fromUser)
        {
            _progress = System.Math.Max(0, System.Math.Min(Max, progress));
        }

        public void IncrementProgressBy(int diff) => Progress += diff;

        public override string ToString() => base.ToString() + " " + _progress + "/" + Max;
    }

    public partial class SeekBar : ProgressBar
    {
        IOnSeekBarChangeListener _listener;

        public SeekBar(Context context) : base(context)
        {
            Focusable = true;
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = true;
        }

        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Nothing here handles touch, so StartTrackingTouch, StopTrackingTouch and the listener's
        /// start and stop callbacks are never called. Android raises them when the user starts and
        /// stops dragging the thumb.
        /// </summary>
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener listener) => _listener = listener;

        internal override void SetProgress(int progress, bool fromUser)
        {
            var old = Progress;
            base.SetProgress(progress, fromUser);
            if (old != Progress)
            {
                _listener?.OnProgressChanged(this, Progress, fromUser);
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
            }
        }

        public partial interface IOnSeekBarChangeListener : IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);

            void OnStartTrackingTouch(SeekBar seekBar);

            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public partial class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }

        public partial class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar)
            {
                SeekBar = seekBar;
            }

            public SeekBar SeekBar { get; }
        }

        public partial class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar)
            {
                SeekBar = seekBar;
            }

            public SeekBar SeekBar { get; }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>
    /// A short message; Show hands it to the host (ActivityThread.ToastShown).
    /// </summary>
    public partial class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
        }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration)
        {
            return MakeText(context, text?.ToString(), duration);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.Resources.GetString(resId), duration);
        }

        public void SetText(string text) => Text = text;

        /// <summary>
        /// The gravity and offsets are ignored in this stub, unlike Android, where they set where
        /// the toast appears.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show()
        {
            App.ActivityThread.Current?.ShowToast(this);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Android, where Cancel hides a toast that is showing
        /// and drops one not yet shown.
        /// </summary>
        public void Cancel()
        {
        }
    }
}
