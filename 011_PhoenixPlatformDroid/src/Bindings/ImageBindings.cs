using Android.Widget;
using MvvmCross.Binding.Droid.Target;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Theme;
using Square.Picasso;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// "SW_Image": the image view shows one of the app's drawables, named by the bound value (a
    /// drawable's name, an image style, or a drawable id); null, an empty name or a name the app
    /// does not have clears it.
    /// </summary>
    public class AndroidImageViewImageBinding : MvxAndroidTargetBinding<ImageView, object>
    {
        public AndroidImageViewImageBinding(ImageView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(ImageView target, object value)
        {
            var drawableId = DrawableId(target, value);
            if (drawableId == 0)
            {
                target.SetImageDrawable(null);
            }
            else
            {
                target.SetImageResource(drawableId);
            }
        }

        protected static int DrawableId(ImageView target, object value)
        {
            switch (value)
            {
                case int id:
                    return id;
                case IPhxImageStyle style:
                    return PhxViewStyleExtensions.GetDrawableForString(target.Context, style.Image);
                case string name:
                    return PhxViewStyleExtensions.GetDrawableForString(target.Context, name);
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// "SW_AnimatedImage": as "SW_Image", and a new image fades in.
    /// </summary>
    public class AndroidAnimatedImageViewImageBinding : AndroidImageViewImageBinding
    {
        public const long FadeInDurationMs = 300;

        public AndroidAnimatedImageViewImageBinding(ImageView target)
            : base(target)
        {
        }

        protected override void SetValueImpl(ImageView target, object value)
        {
            base.SetValueImpl(target, value);
            if (target.Drawable != null)
            {
                target.Alpha = 0f;
                target.Animate().Alpha(1f).SetDuration(FadeInDurationMs).Start();
            }
        }
    }

    /// <summary>
    /// "Picasso": the image view loads the bound image through Picasso: an image's URL for its
    /// suggested width (the binding's width when it suggests none), built by the app's
    /// ISizeImageLoader when there is one, or an address as given; null clears it.
    /// </summary>
    public class PicassoImageBinding : MvxAndroidTargetBinding<ImageView, object>
    {
        private readonly int _width;

        public PicassoImageBinding(ImageView target, int width)
            : base(target)
        {
            _width = width;
        }

        protected override void SetValueImpl(ImageView target, object value)
        {
            var url = Url(value);
            if (string.IsNullOrEmpty(url))
            {
                Picasso.With(target.Context).CancelRequest(target);
                target.SetImageDrawable(null);
                return;
            }

            Picasso.With(target.Context).Load(url).Into(target);
        }

        private string Url(object value)
        {
            if (value is ImageInfo image)
            {
                var width = image.SuggestedWidth > 0 ? image.SuggestedWidth : _width;
                return Mvx.TryResolve(out ISizeImageLoader loader) ? loader.GetUrl(image, width) : image.ImageUrl;
            }

            return value as string;
        }
    }
}
