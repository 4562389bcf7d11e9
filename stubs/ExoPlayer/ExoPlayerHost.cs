// Stand-in only (no ExoPlayer counterpart): the host's side of the players. There is no decoder and
// no network here, so the host says how long the media at a URI is, and lets the time pass.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Google.Android.Exoplayer2
{
    /// <summary>
    /// The players not released yet, the media the host describes, and the host's clock. Call it
    /// on the main thread (the players' looper thread).
    /// </summary>
    public static class ExoPlayerHost
    {
        static readonly object Gate = new object();
        static readonly List<SimpleExoPlayer> _players = new List<SimpleExoPlayer>();
        static readonly Dictionary<string, Media> _media = new Dictionary<string, Media>();

        public static IReadOnlyList<SimpleExoPlayer> Players
        {
            get
            {
                lock (Gate)
                {
                    return _players.ToList();
                }
            }
        }

        /// <summary>
        /// Describes the media at the URI: its length (null for a live stream, which has none) and
        /// the bitrates of its video renditions. Media the host has not described is live, with one
        /// rendition of no declared bitrate.
        /// </summary>
        public static void SetMedia(string uri, TimeSpan? duration, params int[] bitrates)
        {
            lock (Gate)
            {
                _media[uri] = new Media
                {
                    DurationMs = duration.HasValue ? (long)duration.Value.TotalMilliseconds : C.TimeUnset,
                    Bitrates = bitrates.Length > 0 ? bitrates : new[] { Format.NoValue },
                };
            }
        }

        /// <summary>
        /// Lets the time pass for every player.
        /// </summary>
        public static void Advance(TimeSpan elapsed)
        {
            foreach (var player in Players)
            {
                player.Advance((long)elapsed.TotalMilliseconds);
            }
        }

        internal static void Add(SimpleExoPlayer player)
        {
            lock (Gate)
            {
                _players.Add(player);
            }
        }

        internal static void Remove(SimpleExoPlayer player)
        {
            lock (Gate)
            {
                _players.Remove(player);
            }
        }

        /// <summary>
        /// The device's look at media that SetMedia did not describe: its length from the URI, or
        /// null for a live stream.
        /// </summary>
        public static Func<string, TimeSpan?> Describer { get; set; }

        internal static Media Describe(global::Android.Net.Uri uri)
        {
            lock (Gate)
            {
                Media media;
                if (_media.TryGetValue(uri.ToString(), out media))
                {
                    return media;
                }
            }

            var length = Describer?.Invoke(uri.ToString());
            return new Media { DurationMs = length.HasValue ? (long)length.Value.TotalMilliseconds : C.TimeUnset, Bitrates = new[] { Format.NoValue } };
        }

        internal sealed class Media
        {
            public long DurationMs;
            public int[] Bitrates;
        }
    }
}
