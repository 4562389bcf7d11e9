/*
 * Binds a live TV channel to its displayed number, returning the channel code only for channels
 * whose source is Zenvimex and an empty string for other sources or a null channel.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using System;

using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class LiveChannelNumberValueConverter : MvxValueConverter<LiveTVChannelItem, string>
    {
        protected override string Convert(LiveTVChannelItem value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {

            if (value != null && value.Source == LiveTVChannelSource.Zenvimex)
            {
                return value.ChannelCode;
            }

            return "";
        }
    }
}
