/*
 * Shows the bound view only for the Catchup synopsis action, returning "visible" for it and "gone"
 * for every other action type.
 */
using Zenvimex.Go.Core;
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class SynopsisLiveMessageVisibilityValueConverter : MvxValueConverter<SynopsisActionType, string>
    {
        protected override string Convert(SynopsisActionType value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value == SynopsisActionType.Catchup)
			{
				return "visible";
			}

			return "gone";
		}
    }
}
