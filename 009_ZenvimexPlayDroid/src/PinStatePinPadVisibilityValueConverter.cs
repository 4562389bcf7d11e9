/*
 * Returns "visible" only for the ENTRY and CONFIRM PIN states and "gone" otherwise; a state
 * outside ENTRY, CONFIRM, MESSAGE and LOCK hides both the pad and the message.
 */
using System;
using System.Globalization;
using Android.Content.Res;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class PinStatePinPadVisibilityValueConverter : MvxValueConverter<PinFlowState, string>
    {
        protected override string Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == PinFlowState.ENTRY || value == PinFlowState.CONFIRM)
            {
                return "visible";
            }

            return "gone";
        }
    }
}
