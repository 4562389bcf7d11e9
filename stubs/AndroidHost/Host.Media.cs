// stubs/AndroidHost: the device's look at the media that the app's players open (there is no
// decoder here): an HLS playlist that ends (#EXT-X-ENDLIST) lasts as long as its segments, a DASH
// manifest as long as its mediaPresentationDuration; one that does not end or say its length, or
// anything else, is live.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;

namespace AndroidHost
{
    public sealed partial class Host
    {
        static readonly HttpClient MediaClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>The length of the media at the URI, or null for a live stream (or one that cannot be read).</summary>
        static TimeSpan? DescribeMedia(string uri)
        {
            var dash = uri.Split('?')[0].EndsWith(".mpd", StringComparison.OrdinalIgnoreCase);
            if (!dash && !uri.Split('?')[0].EndsWith(".m3u8", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string playlist;
            try
            {
                playlist = MediaClient.GetStringAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                return null;
            }

            if (dash)
            {
                var length = (string)XElement.Parse(playlist).Attribute("mediaPresentationDuration");
                return length == null ? (TimeSpan?)null : XmlConvert.ToTimeSpan(length);
            }

            if (!playlist.Contains("#EXT-X-ENDLIST"))
            {
                return null;
            }

            return TimeSpan.FromSeconds(playlist.Split('\n')
                .Where(line => line.StartsWith("#EXTINF:", StringComparison.Ordinal))
                .Sum(line => double.Parse(line.Substring(8).Split(',')[0], CultureInfo.InvariantCulture)));
        }
    }
}
