/*
 * Turns an AssetBase into display strings for MvvmCross bindings on Android: an episode or
 * live-channel subtitle, a rounded duration in minutes, a next-episode label, a synopsis title,
 * and several show/hide flags. Each converter works on its own and reads only the asset it is
 * given, plus the binding parameter in the subtitle case. A null asset yields an empty string, or
 * "gone" for the visibility converters.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class AssetSubtitleValueConverter : MvxValueConverter<AssetBase, String>
    {
        /// <summary>
        /// Episodes get a season/episode code and the episode title joined by a comma. For example,
        /// season 2, episode 5 with title "Pilot" gives "S2 EP5, Pilot", while season 0, episode 3
        /// with no title gives "EP3". Other content types stay empty unless the live-channel case
        /// below applies.
        /// </summary>
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            var subtitle = "";
            if (value != null)
            {
                if (value.ContentType == global::Zenvimex.Core.ContentItemType.Episode)
                {

                    // The season is shown only alongside a positive episode number, so a positive
                    // season with episode 0 produces no code at all.
                    if (value.SeasonNumber > 0 && value.EpisodeNumber > 0)
                        subtitle = "S" + value.SeasonNumber + " EP" + value.EpisodeNumber;
                    else if (value.EpisodeNumber > 0)
                    {
                        subtitle = "EP" + value.EpisodeNumber;
                    }

                    if (!string.IsNullOrEmpty(value.EpisodeTitle))
                    {
                        // With no code, the title stands alone so the text never starts with a
                        // comma.
                        if (!string.IsNullOrEmpty(subtitle))
                        {
                            subtitle = subtitle + ", " + value.EpisodeTitle;
                        }
                        else
                        {
                            subtitle = value.EpisodeTitle;
                        }

                    }
                }
                else if (parameter is string && (parameter.ToString() == "live") && value.ContentType == global::Zenvimex.Core.ContentItemType.Channel)
                {
                    // This case applies only when the binding passes the string "live" as its
                    // parameter and the asset is a channel. The Year is appended in parentheses
                    // only when it is positive.
                    subtitle = value.Title;
                    if (value.Year > 0)
                        subtitle = subtitle + " (" + value.Year + ")";
                }
            }

            return subtitle;
        }
    }

    public class AssetDurationValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            var subtitle = "";
            // Duration is read as whole seconds. 60 seconds is exactly 1 minute, which is not
            // greater than 1, so it gives "1 min". 150 seconds is 2.5 minutes, which Math.Round
            // rounds to the even value 2, so it gives "2 mins".
            if (value != null && value.Duration > 0)
            {
                TimeSpan t = new TimeSpan(0, 0, value.Duration);
                if (t.TotalMinutes > 1)
                    subtitle = Math.Round(t.TotalMinutes, 0) + " mins";
                else
                {
                    subtitle = Math.Round(t.TotalMinutes, 0) + " min";
                }
            }

            return subtitle;
        }
    }

    /// <summary>
    /// The visibility converters return the Android visibility names as plain strings. Here a set
    /// HD flag maps to "visible", and anything else, including a null asset, maps to "gone".
    /// </summary>
    public class AssetHDToVisibilityValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return (value != null && value.HD) ? "visible" : "gone";
        }
    }

    public class AssetCCToVisibilityValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return (value != null && value.CC) ? "visible" : "gone";
        }
    }

    public class AssetOnNowToVisibilityValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return (value != null && value.isOnNow) ? "visible" : "gone";
        }
    }

    public class AssetToVisibilityValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Visible whenever any asset is bound, whatever its content.
            return (value != null) ? "visible" : "gone";
        }
    }
    public class AssetToNextEpisodeValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }
            // Season and episode are printed as they are, so zero values appear as "S0" or "EP0".
            return "Next Episode S" + value.SeasonNumber + " EP" + value.EpisodeNumber;
        }
    }
    public class AssetToSynopsisTitleValueConverter : MvxValueConverter<AssetBase, String>
    {
        protected override string Convert(AssetBase value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }
            // Only channels with a positive Year get the " (year)" suffix; every other asset,
            // including episodes, shows its plain Title.
            if (value.ContentType == global::Zenvimex.Core.ContentItemType.Channel)
            {
                if (value.Year > 0)
                {
                    return String.Format("{0} ({1})", value.Title, value.Year);
                }
            }
            return value.Title;
        }
    }
}
