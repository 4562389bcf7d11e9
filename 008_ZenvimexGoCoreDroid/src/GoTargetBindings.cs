using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using Phoenix.Platform.Droid;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// "SW_Image" in the Go app: the bound image loads through Picasso (see
    /// <see cref="PicassoImageBinding"/>) and fades in over the given time.
    /// </summary>
    public class AndroidPicassoImageBinding : PicassoImageBinding
    {
        private readonly int _fadeInMilliseconds;

        public AndroidPicassoImageBinding(ImageView target, int fadeInMilliseconds)
            : base(target, 0)
        {
            _fadeInMilliseconds = fadeInMilliseconds;
        }

        protected override void SetValueImpl(ImageView target, object value)
        {
            base.SetValueImpl(target, value);
            if (target.Drawable != null)
            {
                target.Alpha = 0f;
                target.Animate().Alpha(1f).SetDuration(_fadeInMilliseconds).Start();
            }
        }
    }

    /// <summary>
    /// "SW_Orientation": the linear layout lays out its children in the bound orientation.
    /// </summary>
    public class AndroidLinearLayoutOrientationBinding : MvxAndroidTargetBinding<LinearLayout, Orientation>
    {
        public const string BindingName = "SW_Orientation";

        public AndroidLinearLayoutOrientationBinding(LinearLayout target)
            : base(target)
        {
        }

        protected override void SetValueImpl(LinearLayout target, Orientation value)
        {
            target.Orientation = value;
        }
    }

    /// <summary>
    /// "SW_DrawableId": the button's background is the app's drawable of the bound id (0 clears it).
    /// </summary>
    public class AndroidButtonBackgroundBinding : MvxAndroidTargetBinding<Button, int>
    {
        public AndroidButtonBackgroundBinding(Button target)
            : base(target)
        {
        }

        protected override void SetValueImpl(Button target, int value)
        {
            target.SetBackgroundResource(value);
        }
    }
}
