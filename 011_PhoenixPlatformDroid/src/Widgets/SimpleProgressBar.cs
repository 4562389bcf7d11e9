using System;
using Android.Animation;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A thin bar that shows how much of something is done, as a fraction from 0 to 1 (values
    /// outside are clamped), drawn in the look of its style.
    /// </summary>
    public class SimpleProgressBar : View
    {
        private double _progress;
        private ValueAnimator _animator;

        public SimpleProgressBar(Context context)
            : base(context)
        {
        }

        public SimpleProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public SimpleProgressBar(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected SimpleProgressBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public double Progress => _progress;

        public ProgressBarStyle Style { get; private set; } = ProgressBarStyle.CAROUSEL;

        public void SetStyle(ProgressBarStyle style)
        {
            Style = style;
            Invalidate();
        }

        /// <summary>
        /// Shows the fraction at once (stopping an animation towards another).
        /// </summary>
        public void SetProgress(double progress)
        {
            _animator?.Cancel();
            ApplyProgress(progress);
        }

        /// <summary>
        /// Moves the bar from where it is to the fraction over the duration.
        /// </summary>
        public void AnimateProgress(double progress, long durationMs)
        {
            _animator?.Cancel();
            _animator = ValueAnimator.OfFloat((float)_progress, (float)Clamp(progress));
            _animator.SetDuration(durationMs);
            _animator.Update += (sender, e) => ApplyProgress(((Java.Lang.Float)e.Animation.AnimatedValue).FloatValue());
            _animator.Start();
        }

        public override string ToString()
        {
            return base.ToString() + " " + _progress.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void ApplyProgress(double progress)
        {
            _progress = Clamp(progress);
            Invalidate();
        }

        private static double Clamp(double progress)
        {
            return double.IsNaN(progress) ? 0 : Math.Max(0, Math.Min(1, progress));
        }
    }
}
