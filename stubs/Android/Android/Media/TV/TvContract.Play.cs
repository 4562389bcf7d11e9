// Stand-in for Xamarin.Android's Android.Media.TV.TvContract and TvContentRating: the TV provider's
// content addresses of channels, logos and programmes, and a content rating read from its flattened
// form ("domain/rating system/rating/sub-ratings").
using System;
using System.Linq;

namespace Android.Media.TV
{
    public static partial class TvContract
    {
        public const string Authority = "android.media.tv";

        public static Android.Net.Uri BuildChannelsUriForInput(string inputId)
        {
            return Android.Net.Uri.Parse("content://" + Authority + "/channel?input=" + Uri.EscapeDataString(inputId ?? string.Empty));
        }

        public static Android.Net.Uri BuildChannelUri(long channelId)
        {
            return Android.Net.Uri.Parse("content://" + Authority + "/channel/" + channelId);
        }

        public static Android.Net.Uri BuildChannelLogoUri(long channelId)
        {
            return Android.Net.Uri.Parse("content://" + Authority + "/channel/" + channelId + "/logo");
        }

        public static Android.Net.Uri BuildProgramsUriForChannel(long channelId, long startTime, long endTime)
        {
            return Android.Net.Uri.Parse("content://" + Authority + "/program?channel=" + channelId + "&start_time=" + startTime + "&end_time=" + endTime);
        }
    }

    public sealed partial class TvContentRating : Java.Lang.Object
    {
        TvContentRating(string mainRating)
        {
            MainRating = mainRating;
        }

        /// <summary>The rating within its system, e.g. "AU_TV_M".</summary>
        public string MainRating { get; }

        /// <summary>Reads "domain/rating system/rating[/sub-rating…]"; throws on fewer than three parts.</summary>
        public static TvContentRating UnflattenFromString(string ratingString)
        {
            var parts = (ratingString ?? string.Empty).Split('/');
            if (parts.Length < 3 || parts.Take(3).Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException("Invalid rating string: " + ratingString);
            }

            return new TvContentRating(parts[2]);
        }
    }
}
