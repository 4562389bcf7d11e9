/*
 * Returns "visible" only when the selection is non-null and the binding parameter is a
 * LiveTVChannelSource equal to the selection identifier's source; any other parameter type or a
 * null selection gives "invisible".
 */
using Zenvimex.Core;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class ChannelSourceVisibilityValueConverter : MvxValueConverter<Selection<LiveTVChannelItem>, string>
    {
        protected override string Convert(Selection<LiveTVChannelItem> value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			var visibility = "invisible";

			if (parameter is LiveTVChannelSource && value != null)
			{
				var source = (LiveTVChannelSource)parameter;
				if (value.Identifier.Source == source)
				{
					visibility = "visible";
				}
			}

			return visibility;
		}
    }
}
