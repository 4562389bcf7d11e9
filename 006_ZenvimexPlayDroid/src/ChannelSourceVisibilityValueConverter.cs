/*
 * Maps a selected live TV channel to an Android visibility string: "visible" only when the binding
 * parameter is a LiveTVChannelSource equal to the selection's identifier source, and "invisible"
 * for a null selection, any other parameter type or a different source.
 */
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;
using Phoenix.Core;
using System;

namespace Zenvimex.Play.Droid
{
    public class ChannelSourceVisibilityValueConverter : MvxValueConverter<Selection<LiveTVChannelItem>, string>
    {
        protected override string Convert(Selection<LiveTVChannelItem> value, Type targetType, Object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            string visibility = "invisible";
            if (parameter is LiveTVChannelSource && value != null)
            {
                LiveTVChannelSource source = (LiveTVChannelSource)parameter;
                if (value.Identifier.Source == source)
                    visibility = "visible";
            }
            return visibility;
        }
    }
}
