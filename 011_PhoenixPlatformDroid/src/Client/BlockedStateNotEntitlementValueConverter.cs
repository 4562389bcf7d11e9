/*
 * Maps a content blocked state to a visibility string: "gone" only for NOT_ENTITLED and "visible"
 * for every other state, parental control included.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Platform.Droid.Client
{
    public class BlockedStateNotEntitlementValueConverter : MvxValueConverter<ContentBlockedState, string>
    {
        protected override string Convert(ContentBlockedState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if(value == ContentBlockedState.NOT_ENTITLED)
            {
                return "gone";
            }

            return "visible";
        }
    }
}
