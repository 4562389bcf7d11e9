using System;
using Android.Animation;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    public static partial class AnimationUtils
    {
        /// <summary>
        /// Slides the view by <paramref name="delta"/> pixels along x over the duration, then runs
        /// the action.
        /// </summary>
        public static void AnimateTranslationX(View view, float delta, Action onEnd, long durationMs)
        {
            var animator = ObjectAnimator.OfFloat(view, "translationX", view.TranslationX, view.TranslationX + delta);
            animator.SetDuration(durationMs);
            if (onEnd != null)
            {
                animator.AnimationEnd += (sender, e) => onEnd();
            }

            animator.Start();
        }

        /// <summary>Makes the view visible and fades it in.</summary>
        public static void FadeIn(this View view)
        {
            FadeIn(view, DefaultDurationMs, 1f, null);
        }

        /// <summary>Fades the view out; it is invisible at the end.</summary>
        public static void FadeOut(this View view)
        {
            FadeOut(view, DefaultDurationMs, 0f, () => view.Visibility = ViewStates.Invisible);
        }
    }
}
