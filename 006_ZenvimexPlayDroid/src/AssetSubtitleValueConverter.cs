/*
 * Builds a secondary caption for an asset. An episode gets its season and episode numbers and then
 * its episode title, so season 2, episode 5 and title "Pilot" give "S2 EP5, Pilot". A movie gets
 * "Title (Year)" only when the converter parameter is the string "live". Any other asset, or a
 * null one, yields an empty string.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	public class AssetSubtitleValueConverter: MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			string sub = "";
			if (value != null) {
				if (value.ContentType == ContentItemType.Episode) {
					// The season is shown only alongside a positive episode number. A positive
					// season with no episode number adds no number prefix.
					if (value.SeasonNumber > 0 && value.EpisodeNumber > 0) {
						sub = "S" + value.SeasonNumber + " EP" + value.EpisodeNumber;
					} else if (value.EpisodeNumber > 0) {
						sub = "EP" + value.EpisodeNumber;
					}
					if (!string.IsNullOrEmpty (value.EpisodeTitle)) {
						if (!string.IsNullOrEmpty (sub)) {
							sub += ", " + value.EpisodeTitle;
						} else {
							sub = value.EpisodeTitle;
						}
					}
				} else if (parameter is string && parameter.ToString() == "live" && value.ContentType == ContentItemType.Movie) {
					sub = value.Title;
                    if (value.Year > 0)
                        sub += " (" + value.Year + ")";
				}
			}
			return sub;
        }
    }
}
