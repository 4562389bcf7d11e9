/*
 * Formats an asset's duration, read as whole seconds, into a rounded minute label such as "10
 * mins" for 600 seconds or "1 min" for 60. It returns an empty string for a null asset or for a
 * duration of zero or less.
 */
using System;
using System.Globalization;  
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetDurationValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            string duration = "";
			if (value != null && value.Duration > 0) {
				TimeSpan time = new TimeSpan(0, 0, value.Duration);
				if (time.TotalMinutes > 1) {
					duration = Math.Round (time.TotalMinutes, 0) + " mins";
				} else {
					duration = Math.Round (time.TotalMinutes, 0) + " min";
				}
			}
			return duration;
		}
	}
}
