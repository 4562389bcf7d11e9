/*
 * Returns true only for the MESSAGE and LOCK PIN states, the same states in which the message
 * visibility converter shows its view; every other state gives false.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    public class PinStateFocusValueConverter : MvxValueConverter<PinFlowState, bool>
    {
        protected override bool Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == PinFlowState.MESSAGE || value == PinFlowState.LOCK)
            {
                return true;
            }

            return false;
        }
    }
}
