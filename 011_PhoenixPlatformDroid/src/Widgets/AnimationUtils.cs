using System;
using System.Collections.Generic;
using Android.Animation;
using Android.Views;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The platform's short view animations: fades, slides and the expanding of list rows.
    /// </summary>
    public static partial class AnimationUtils
    {
        public const long DefaultDurationMs = 300;
        public const long SlideDurationMs = 400;

        /// <summary>
        /// The animation of a list of expandable rows when one is tapped: expanding shows the row's
        /// view (fading in) and collapses the row that was open, if another; collapsing hides the
        /// row's view (fading out, then gone). The caller starts it; the layout is redone at its end.
        /// </summary>
        public static AnimatorSet AnimateExpandAndCollapse(ViewGroup rootLayout, View expandedView, View view, bool expand)
        {
            var expanding = new List<View>();
            var collapsing = new List<View>();
            if (expand)
            {
                expanding.Add(view);
                if (expandedView != null && expandedView != view)
                {
                    collapsing.Add(expandedView);
                }
            }
            else
            {
                collapsing.Add(view);
            }

            var animators = new List<Animator>();
            expanding.ForEach(v => animators.Add(ObjectAnimator.OfFloat(v, "alpha", 0f, 1f).SetDuration(DefaultDurationMs)));
            collapsing.ForEach(v => animators.Add(ObjectAnimator.OfFloat(v, "alpha", v.Alpha, 0f).SetDuration(DefaultDurationMs)));

            var set = new AnimatorSet();
            set.PlayTogether(animators.ToArray());
            set.AnimationStart += (sender, e) => expanding.ForEach(v => v.Visibility = ViewStates.Visible);
            set.AnimationEnd += (sender, e) =>
            {
                collapsing.ForEach(v => v.Visibility = ViewStates.Gone);
                rootLayout?.RequestLayout();
            };
            return set;
        }

        /// <summary>
        /// Slides the view by <paramref name="delta"/> pixels along x, then runs the action.
        /// </summary>
        public static void AnimateTranslationX(View view, float delta, Action onEnd)
        {
            AnimateTranslationX(view, delta, onEnd, SlideDurationMs);
        }

        /// <summary>
        /// Shows the view (visible, fading in) or hides it (fading out, then gone).
        /// </summary>
        public static void DoSingleViewAnimation(View view, bool show)
        {
            if (show)
            {
                FadeIn(view, DefaultDurationMs, 1f, null);
            }
            else
            {
                FadeOut(view, DefaultDurationMs, 0f, () => view.Visibility = ViewStates.Gone);
            }
        }

        /// <summary>
        /// Makes the view visible and fades it to the alpha, then runs the action.
        /// </summary>
        public static void FadeIn(View view, long durationMs, float alpha, Action onEnd)
        {
            view.Visibility = ViewStates.Visible;
            Fade(view, durationMs, alpha, onEnd);
        }

        /// <summary>
        /// Fades the view to the alpha (it stays in the layout), then runs the action.
        /// </summary>
        public static void FadeOut(View view, long durationMs, float alpha, Action onEnd)
        {
            Fade(view, durationMs, alpha, onEnd);
        }

        private static void Fade(View view, long durationMs, float alpha, Action onEnd)
        {
            var animation = view.Animate().Alpha(alpha).SetDuration(durationMs);
            if (onEnd != null)
            {
                animation.WithEndAction(onEnd);
            }

            animation.Start();
        }
    }
}
