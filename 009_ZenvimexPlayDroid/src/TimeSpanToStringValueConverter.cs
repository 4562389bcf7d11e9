/*
 * Three binding converters turn a TimeSpan into short duration labels. The first formats elapsed
 * time in hours and minutes. The second formats time remaining against an asset passed as the
 * converter parameter. The third formats a whole-minute negative offset.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class TimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // The hh specifier shows only the hours component, so days are dropped; 1:05 gives
            // "01h 05m" and 0:07 gives "07m".
            if (value.Hours > 0)
            {
                return value.ToString("hh\\h\\ mm\\m");
            }
            return value.ToString("mm\\m");
        }
    }

    public class AssetAndTimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (parameter is AssetBase)
            {
                var asset = parameter as AssetBase;
                if (asset.Duration > 0)
                {
                    // Duration is taken as seconds: 3600 with 10 minutes played leaves 50 minutes
                    // and gives "-50m"; a missing asset or zero duration gives an empty string.
                    var remainingTime = new TimeSpan(0, 0, 0, asset.Duration, 0).Subtract(value);
                    if (remainingTime.Hours > 0)
                    {
                        return remainingTime.ToString("\\-hh\\h\\ mm\\m");
                    }
                    return remainingTime.ToString("\\-mm\\m");
                }
            }

            return "";
        }
    }
    
    public class OffsetTimeSpanToStringValueConverter : MvxValueConverter<TimeSpan, string>
    {
        protected override string Convert(TimeSpan value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value.TotalMinutes <= -1)
            {
                // Truncates toward zero: -90.5 minutes gives "-90 min"; anything above -1 minute,
                // including positive offsets, gives "0 min".
                return "-" + ((int)-value.TotalMinutes).ToString(CultureInfo.InvariantCulture) + " min";
            }
            return "0 min";
        }
    }
}
