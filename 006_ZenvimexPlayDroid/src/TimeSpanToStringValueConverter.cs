/*
 * Formats time spans as short labels for binding: elapsed time as hours and minutes, time left in
 * an asset as a negative value, and an offset as whole negative minutes.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using System;

using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class TimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value.Hours > 0)
            {
                // For example 1:05:30 gives "01h 05m"; under one hour only minutes show, so
                // 0:07:59 gives "07m".
                return value.ToString(@"hh\h\ mm\m");
            }

            return value.ToString(@"mm\m");
        }
    }

    public class AssetAndTimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Without an AssetBase parameter or a positive duration, the label is empty.
            if (parameter is AssetBase)
            {
                var asset = parameter as AssetBase;
                if (asset.Duration > 0)
                {
                    // Duration is read as seconds: 5400 with 30 minutes elapsed leaves 1:00:00,
                    // shown as "-01h 00m".
                    var remainingTime = new TimeSpan(0, 0, 0, asset.Duration, 0).Subtract(value);
                    if (remainingTime.Hours > 0)
                    {
                        return remainingTime.ToString(@"\-hh\h\ mm\m");
                    }

                    return remainingTime.ToString(@"\-mm\m");
                }
            }

            return "";
        }
    }

    public class OffsetTimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            // Truncates toward zero, so -2.5 minutes gives "-2 min"; anything above -1 minute,
            // including positive offsets, shows "0 min".
            if (value.TotalMinutes <= -1)
            {
                return "-" + (int)(-value.TotalMinutes) + " min";
            }

            return "0 min";
        }
    }
}
