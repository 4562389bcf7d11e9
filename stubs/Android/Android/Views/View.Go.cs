// Stand-in for Xamarin.Android (Android.Views.View): the view's bottom edge and its hit rectangle
// in its parent; an animation's start action.
using Android.Graphics;
using Java.Lang;

namespace Android.Views
{
    public partial class View
    {
        public int Bottom => Top + Height;

        public int Right => Left + Width;

        public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);
    }

    public partial class ViewPropertyAnimator
    {
        /// <summary>Runs the runnable when the animation begins, on the next frame (the main queue).</summary>
        public ViewPropertyAnimator WithStartAction(IRunnable runnable)
        {
            _view.Post(runnable);
            return this;
        }
    }
}
