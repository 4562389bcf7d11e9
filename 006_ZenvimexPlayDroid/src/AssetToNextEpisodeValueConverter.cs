/*
 * Labels an asset as "Next Episode S1 EP3", printing its season and episode numbers as they are. A
 * null asset gives an empty string.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetToNextEpisodeValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value == null) {
				return "";
			}
			return "Next Episode S" + value.SeasonNumber + " EP" + value.EpisodeNumber;
        }
    }
}
