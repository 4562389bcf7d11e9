// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Target): the "DrawableId" binding of an image
// view (a drawable resource id; 0 clears the image).
using Android.Widget;

namespace MvvmCross.Binding.Droid.Target
{
    public class MvxImageViewDrawableTargetBinding : MvxAndroidTargetBinding<ImageView, int>
    {
        public MvxImageViewDrawableTargetBinding(ImageView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(ImageView target, int value)
        {
            target.SetImageResource(value);
        }
    }
}
