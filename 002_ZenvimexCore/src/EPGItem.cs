using System;
using System.Globalization;
using Newtonsoft.Json;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// A programme of the headend's guide, as read from its JSON. Start and end come as whole
    /// seconds since the epoch, held as text in _startTimeUTC and _endTimeUTC. Default marks a
    /// placeholder made up when no listing could be had.
    /// </summary>
    public partial class EPGItem : IEPGItem
    {
        [JsonProperty("eventId")]
        public string EventId { get; set; }

        [JsonProperty("eventTitle")]
        public string EventTitle { get; set; }

        [JsonProperty("episodeTitle")]
        public string EpisodeTitle { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("genre")]
        public string Genre { get; set; }

        [JsonProperty("channelAssetId")]
        public string ChannelAssetId { get; set; }

        [JsonProperty("channelId")]
        public string ChannelId { get; set; }

        /// <summary>
        /// The channel's code.
        /// </summary>
        [JsonProperty("channelCode")]
        public string Tag { get; set; }

        [JsonProperty("rating")]
        public string Rating { get; set; }

        /// <summary>
        /// Length in seconds, as text.
        /// </summary>
        [JsonProperty("duration")]
        public string Duration { get; set; }

        [JsonProperty("startTimeUTC")]
        public string _startTimeUTC;

        [JsonProperty("endTimeUTC")]
        public string _endTimeUTC;

        [JsonProperty("default")]
        public bool Default { get; set; }

        [JsonIgnore]
        public DateTime StartTimeUTC
        {
            get { return FromEpochSeconds(_startTimeUTC); }
        }

        [JsonIgnore]
        public DateTime EndTimeUTC
        {
            get { return FromEpochSeconds(_endTimeUTC); }
        }

        /// <summary>
        /// Unparsable or missing times give DateTime.MinValue.
        /// </summary>
        static DateTime FromEpochSeconds(string seconds)
        {
            double value;
            if (string.IsNullOrWhiteSpace(seconds)
                || !double.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return DateTime.MinValue;
            }

            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(value);
        }

        public override string ToString()
        {
            return string.Format("[EPGItem: EventId={0}, Title={1}, Channel={2}, {3:u} - {4:u}]", EventId, EventTitle, Tag, StartTimeUTC, EndTimeUTC);
        }
    }
}
