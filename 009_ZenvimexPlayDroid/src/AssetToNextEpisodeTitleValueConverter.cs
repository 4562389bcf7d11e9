/*
 * Turns an asset into a one-line episode label; a null asset gives an empty string.
 */
using Zenvimex.Core;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class AssetToNextEpisodeTitleValueConverter : MvxValueConverter<AssetBase, string>
    {
		protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
            if(value == null)
            {
                return "";
            }

            // E.g. title "Show", season 2, episode 5 and episode title "Pilot" give "Show: S2 EP5,
            // Pilot"; an empty episode title adds nothing.
            string title = value.Title + ": S" + value.SeasonNumber + " EP" + value.EpisodeNumber;

            if (!(string.IsNullOrEmpty(value.EpisodeTitle)))
            {
                title += ", " + value.EpisodeTitle;
            }
            // Only ratings other than A get a parenthesised suffix.
            if(value.Rating != ClassificationCategory.A)
            {
                title += " (" + value.Rating.ToClassificationCategory() +")";
            }

            return title;

		} 
    }
}
