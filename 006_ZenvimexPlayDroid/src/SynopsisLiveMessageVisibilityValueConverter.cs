/*
 * Maps the synopsis action type to the live message's visibility string: "visible" for Live and
 * "gone" for every other value.
 */
using Cirrious.CrossCore.Converters;
using Zenvimex.Go.Core;
using System;
using AnimationState = Zenvimex.Go.Core.SynopsisActionType;

namespace Zenvimex.Play.Droid
{
    public class SynopsisLiveMessageVisibilityValueConverter : MvxValueConverter<SynopsisActionType, string>
    {
        protected override string Convert(SynopsisActionType value, Type targetType, Object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == AnimationState.Live)
                return "visible";
            return "gone";
        }
    }
}
