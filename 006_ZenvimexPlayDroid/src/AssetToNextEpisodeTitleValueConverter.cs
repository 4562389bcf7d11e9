/*
 * Produces a heading such as "Title: S1 EP3" for an asset. It appends ", " and the episode title
 * when one exists, and adds the rating text in brackets unless the rating is Unknown. A null asset
 * gives an empty string.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Phoenix.Core;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetToNextEpisodeTitleValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (value == null) {
				return "";
			}

			string result = value.Title + ": S" + value.SeasonNumber + " EP" + value.EpisodeNumber;
			if (!string.IsNullOrEmpty (value.EpisodeTitle)) {
				result += ", " + value.EpisodeTitle;
			}

			if (value.Rating != Phoenix.Core.ClassificationCategory.Unknown)
				result += String.Format(" ({0})", value.Rating.ToClassificationCategory());

			return result;

		}
    }
}
