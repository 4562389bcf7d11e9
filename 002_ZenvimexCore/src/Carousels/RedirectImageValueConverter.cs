using System;
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Returns the image info unchanged and starts its redirect in the background at most once per
    /// instance.
    /// </summary>
    public class RedirectImageValueConverter : MvxValueConverter<PhxImageViewInfo, PhxImageViewInfo>
    {
        //	This is done so that when many images need to be loaded at the same time,
        //	they are grabbed in a staggered way.
        //	This is important because MVX's performence is blocked when many threads are spawned to grab images at the same time.
        //	This has the side-effect of making the images "fill in" after a few moments, which looks clearly better than them all being loaded at once.
        private const int LOAD_LAG_STAGGER_MIN_MS = 100;
        private const int LOAD_LAG_STAGGER_MAX_MS = 200;
        
        protected override PhxImageViewInfo Convert(PhxImageViewInfo value, Type targetType, object parameter, CultureInfo culture)
        {
            var redirect = value as PhxRedirectImageInfo;
            if (redirect != null)
            {
                bool redirected = false;

                // The Redirected flag is tested and set under a lock so concurrent bindings start
                // only one load.
                lock (redirect)
                {
                    if (!redirect.Redirected)
                    {
                        redirect.Redirected = true;
                        redirected = true;
                    }
                }

                if (redirected)
                {
                    var task = Task.Run(async () =>
                    {
                        // Waits 100 to 199 ms; Random.Next excludes the upper bound.
                        await Task.Delay(new Random().Next(LOAD_LAG_STAGGER_MIN_MS, LOAD_LAG_STAGGER_MAX_MS));
                        var result = await redirect.Redirect(redirect);
                        // A redirect cancelled while loading is dropped so a recycled view does
                        // not get a stale image.
                        if (result != null && !redirect.Cancelled)
                        {
                            // The image is assigned on the main thread because it drives the view.
                            PhxTask.RunOnMainThread(() =>
                            {
                                redirect.Target.Image = result;
                            });
                        }

                    });
                }
            }

            return value;
        }
    }
}
