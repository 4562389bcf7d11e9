// Stand-in for Xamarin.Android's Android.Views.Animations view animations: an animation keeps its
// duration and listeners; run on a view, the view takes its end state at once and the end is told
// after the duration, on the main queue.
using System;
using Android.OS;

namespace Android.Views.Animations
{
    public abstract partial class Animation : Java.Lang.Object
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);

        public long Duration { get; set; }

        public long StartOffset { get; set; }

        public bool FillAfter { get; set; }

        public IInterpolator Interpolator { get; set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        /// <summary>
        /// Gives the view the animation's end state.
        /// </summary>
        internal virtual void ApplyEnd(View view)
        {
        }

        internal void Run(View view)
        {
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            ApplyEnd(view);
            MainHandler.PostDelayed(() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this)), StartOffset + Duration);
        }

        public partial class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public partial class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public partial class AlphaAnimation : Animation
    {
        readonly float _toAlpha;

        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
            _toAlpha = toAlpha;
        }

        internal override void ApplyEnd(View view)
        {
            if (FillAfter)
            {
                view.Alpha = _toAlpha;
            }
        }
    }
}
