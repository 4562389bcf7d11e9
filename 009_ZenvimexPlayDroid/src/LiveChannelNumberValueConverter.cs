/*
 * Binding converter that shows a live channel's ChannelCode only when its Source is
 * LiveTVChannelSource.Zappn, and an empty string for null or any other source.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class LiveChannelNumberValueConverter : MvxValueConverter<LiveTVChannelItem, string>
    {
        protected override string Convert(LiveTVChannelItem value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null && value.Source == LiveTVChannelSource.Zappn)
            {
                return value.ChannelCode;
            }
            return "";
        }
    }
}
