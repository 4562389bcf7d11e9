/*
 * Turns a content blocked state into an Android drawable resource id. It resolves the theme
 * resource container through Mvx, looks up a named image style for the parental-control or
 * not-entitled state, and converts that style's image string to a drawable id.
 */
using System;
using System.Globalization;
using Android.App;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Platform.Droid.Client
{
    public class BlockedStateToImageValueConverter : MvxValueConverter<ContentBlockedState, int>
    {
        protected override int Convert(ContentBlockedState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            Phoenix.Core.Theme.IPhxImageStyle styleResource = null;

            switch(value)
            {
                case ContentBlockedState.PARENTAL_CONTROL:
                {
                    // The cast throws InvalidCastException if the named style is not an
                    // IPhxImageStyle.
                    styleResource = (Phoenix.Core.Theme.IPhxImageStyle)Mvx.Resolve<Phoenix.Core.Theme.IPhxResourceContainer>().GetStyle("style.parentalControlIcon");
                    break;
                }

                case ContentBlockedState.NOT_ENTITLED:
                {
                    styleResource = (Phoenix.Core.Theme.IPhxImageStyle)Mvx.Resolve<Phoenix.Core.Theme.IPhxResourceContainer>().GetStyle("style.lockIcon");
                    break;
                }
            }

            // Any state other than the two handled above leaves the style null, so the converter
            // returns 0 and no drawable id.
            if (!(styleResource is null))
            {
                return PhxViewStyleExtensions.GetDrawableForString(Application.Context, styleResource.Image);
            }

            return 0;
        }
    }
}
