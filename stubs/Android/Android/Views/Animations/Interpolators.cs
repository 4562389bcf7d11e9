// Stand-in for Xamarin.Android's Android.Views.Animations interpolators: the easing curves that
// animators take (kept; nothing is drawn).
using System;
using Android.Animation;

namespace Android.Views.Animations
{
    public partial interface IInterpolator : ITimeInterpolator
    {
    }

    public partial class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input;
    }

    public partial class AccelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => input * input;
    }

    public partial class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public float GetInterpolation(float input) => 1f - (1f - input) * (1f - input);
    }
}
