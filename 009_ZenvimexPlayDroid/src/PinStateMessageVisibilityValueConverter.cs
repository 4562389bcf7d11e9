/*
 * Returns "visible" for the MESSAGE and LOCK PIN states and "gone" for every other state,
 * including ENTRY and CONFIRM, where the pin pad is shown instead.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class PinStateMessageVisibilityValueConverter : MvxValueConverter<PinFlowState, string>
    {
        protected override string Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == PinFlowState.MESSAGE || value == PinFlowState.LOCK)
            {
                return "visible";
            }

            return "gone";
        }
    }
}
