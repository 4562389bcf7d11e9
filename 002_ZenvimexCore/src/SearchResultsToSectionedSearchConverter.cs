/*
 * Convert builds the sections from a copy of the input with nulls removed. Live events with a
 * known start are grouped by local calendar day and titled relative to the current day. Everything
 * else falls into one trailing catch-all section. The two filters are exact complements, so every
 * non-null asset lands in exactly one section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Splits a list of search results into sections for display: live events by the day they
    /// start ("Today", "Tomorrow", then the date), earliest day first and by start time within
    /// a day, followed by one "On Demand" section with the other results in the order given.
    /// Empty sections are left out.
    /// </summary>
    public partial class SearchResultsToSectionedSearchConverter : IMvxValueConverter<IEnumerable<AssetBase>, List<SearchSection>>
    {
        public const string TodayTitle = "Today";
        public const string TomorrowTitle = "Tomorrow";
        public const string OnDemandTitle = "On Demand";
        public const string DayTitleFormat = "dddd d MMMM";

        public List<SearchSection> Convert(IEnumerable<AssetBase> value, Type targetType, object parameter, CultureInfo culture)
        {
            var sections = new List<SearchSection>();
            if (value == null)
            {
                return sections;
            }

            var assets = value.Where(x => x != null).ToList();
            // Captured once so that every group is compared against the same day, even if the
            // conversion runs across midnight.
            var today = DateTime.Now.Date;

            // ToLocalTime treats a StartsAt of unspecified kind as UTC, so grouping is by the
            // device's local day; a day before today sorts ahead of Today and gets a date title.
            var liveDays = assets
                .Where(x => x.isLiveEvent && x.StartsAt != DateTime.MinValue)
                .GroupBy(x => x.StartsAt.ToLocalTime().Date)
                .OrderBy(x => x.Key);
            foreach (var day in liveDays)
            {
                string title;
                if (day.Key == today)
                {
                    title = TodayTitle;
                }
                else if (day.Key == today.AddDays(1))
                {
                    title = TomorrowTitle;
                }
                else
                {
                    // Days after tomorrow, or before today, get the weekday, day number and month
                    // name in the given culture, or in the current culture when none is passed.
                    title = day.Key.ToString(DayTitleFormat, culture ?? CultureInfo.CurrentCulture);
                }

                sections.Add(new SearchSection
                {
                    Date = day.Key,
                    Title = new PhxFormattedText(title),
                    Items = day.OrderBy(x => x.StartsAt).ToList()
                });
            }

            // Live events whose StartsAt is DateTime.MinValue go here, because they cannot be
            // placed on a day.
            var onDemand = assets.Where(x => !x.isLiveEvent || x.StartsAt == DateTime.MinValue).ToList();
            if (onDemand.Count > 0)
            {
                sections.Add(new SearchSection
                {
                    Date = DateTime.MinValue,
                    Title = new PhxFormattedText(OnDemandTitle),
                    Items = onDemand
                });
            }

            return sections;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a sequence of AssetBase becomes null here and so yields an empty
            // list.
            return Convert(value as IEnumerable<AssetBase>, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Search sections cannot be turned back into a result list.");
        }
    }
}
