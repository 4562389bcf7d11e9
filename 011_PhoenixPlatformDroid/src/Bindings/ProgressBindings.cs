using System;
using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using Phoenix.Core.Carousels;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// "Progress": the progress bar shows the bound fraction (0 to 1, or a tile's progress) of its
    /// maximum.
    /// </summary>
    public class AndroidProgressBarTargetBinding : MvxAndroidTargetBinding<ProgressBar, object>
    {
        public AndroidProgressBarTargetBinding(ProgressBar target)
            : base(target)
        {
        }

        protected override void SetValueImpl(ProgressBar target, object value)
        {
            target.Progress = (int)Math.Round(Fraction(value) * target.Max);
        }

        /// <summary>
        /// The fraction that a bound progress value stands for, from 0 to 1.
        /// </summary>
        internal static double Fraction(object value)
        {
            double fraction;
            switch (value)
            {
                case null:
                    return 0;
                case PhxCatalogItemProgress progress:
                    fraction = progress.Progress;
                    break;
                case IConvertible convertible:
                    fraction = convertible.ToDouble(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    return 0;
            }

            return double.IsNaN(fraction) ? 0 : Math.Max(0, Math.Min(1, fraction));
        }
    }

    /// <summary>
    /// "SimpleProgress": the bar shows the bound fraction at once.
    /// </summary>
    public class AndroidSimpleProgressBarTargetBinding : MvxAndroidTargetBinding<SimpleProgressBar, object>
    {
        public AndroidSimpleProgressBarTargetBinding(SimpleProgressBar target)
            : base(target)
        {
        }

        protected override void SetValueImpl(SimpleProgressBar target, object value)
        {
            target.SetProgress(AndroidProgressBarTargetBinding.Fraction(value));
        }
    }

    /// <summary>
    /// "AnimatedProgress": the bar moves to the bound fraction over <see cref="DurationMs"/>.
    /// </summary>
    public class AndroidAnimatedProgressBarTargetBinding : MvxAndroidTargetBinding<SimpleProgressBar, object>
    {
        public const long DurationMs = 500;

        public AndroidAnimatedProgressBarTargetBinding(SimpleProgressBar target)
            : base(target)
        {
        }

        protected override void SetValueImpl(SimpleProgressBar target, object value)
        {
            target.AnimateProgress(AndroidProgressBarTargetBinding.Fraction(value), DurationMs);
        }
    }
}
