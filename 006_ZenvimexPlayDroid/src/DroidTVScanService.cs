/*
 * Connects the app to the device's built-in digital terrestrial TV stack through Android
 * broadcasts and the TvContract content provider. StartScan and CancelScan only send broadcast
 * intents and never wait for or report the scan's outcome, while RequiresScan reads a completion
 * flag from the injected settings. GetTerrestrialChannels queries the channel table for one fixed
 * TV input. TryGetChannel and GetEPGItemsForChannel build on it to match a Channel by LCN and then
 * read that channel's programs into EPGItem objects. The playback methods wrap a matched channel's
 * content URI in a single-stream PlaybackConfig.
 */
using System;
using Zenvimex.Core;
using Phoenix.Core;
using Android.Media.TV;
using Android.Net;
using MvvmCross.Platform;
using Android.App;
using Android.Content;
using Android.OS;
using Zenvimex.API.Authentication;
using System.Linq;
using System.Collections.Generic;
using Phoenix.Core.Authentication;
using Org.Json;
using Phoenix.Platform.Droid;


namespace Zenvimex.Play.Droid
{
	public class DroidTVScanService : ITVScanService
	{
		readonly IApplicationSettings _appSettings;

        /// <summary>
        /// Requires the injected settings to also implement IZenvimexApplicationSettings. With any
        /// other implementation, reading this property throws.
        /// </summary>
        public bool RequiresScan => !(_appSettings as IZenvimexApplicationSettings).TVScanComplete;

		public DroidTVScanService(IApplicationSettings appSettings)
		{
			_appSettings = appSettings;
		}

		public void CancelScan()
		{
			// Fire-and-forget: whether the cancel succeeds is not reported back.
			var intent = new Android.Content.Intent("com.technicolor.android.dtvscan.action.ACTION_CANCEL_SCAN");

			if (intent != null)
			{
				Android.App.Application.Context.SendBroadcast(intent);
			}
		}

		//"ABC,SBS"
		public bool StartScan(string lcns)
		{
			// Scan parameters travel as one JSON string in the "params" extra. lcns is split on
			// commas only, so "A,B" becomes the array ["A","B"], and any spaces stay part of each
			// entry.
			var intent = new Android.Content.Intent("com.technicolor.android.dtvscan.action.ACTION_START_SCAN");

			try
			{
				var obj = new Org.Json.JSONObject();
				obj.Put("type", "dvb-t");
				obj.Put("country", "Australia");
				obj.Put("LCNScanList", new Org.Json.JSONArray(lcns.Split(new char[] { ',' }).ToList()));

				intent.PutExtra("params", obj.ToString());
			}
			catch (JSONException e)
			{
				// A JSONException drops the intent, so nothing is sent and false is returned. A
				// null lcns instead throws a NullReferenceException, which this handler does not
				// catch.
				intent = null;
			}

			if (intent != null)
			{
				Android.App.Application.Context.SendBroadcast(intent);

                // True means only that the broadcast was sent, not that a scan started.
                return true;
			}

            return false;
		}

        public List<TerrestrialChannel> GetTerrestrialChannels()
		{
			var inputId = "com.technicolor.android.dtvinput/.DtvInputService";
			var list = new List<TerrestrialChannel>();

			if (!string.IsNullOrEmpty(inputId))
			{
				// Restricts the query to channels of this one TV input.
				var channelsUri = TvContract.BuildChannelsUriForInput(inputId);

				// The column indices read below follow this projection order. Adding or reordering
				// columns here means updating every GetInt and GetString index.
				var c = Application.Context.ContentResolver.Query(channelsUri,
					new string[] { "_id", "type", "service_type", "original_network_id", "transport_stream_id", "service_id", "display_number", "display_name" },
					null, null, null);

				if (c != null && c.Count > 0)
				{
					while (c.MoveToNext())
					{
						// LCN is read from display_number (column 6), the same value as
						// DisplayNumber, and TryGetChannel matches on it.
						var channel = new TerrestrialChannel
						{
							InputId = inputId,
							Id = c.GetInt(0),
							Type = c.GetString(1),
							ServiceType = c.GetString(2),
							OriginalNetworkId = c.GetInt(3),
							TransportStreamId = c.GetInt(4),
							ServiceId = c.GetInt(5),
							DisplayNumber = c.GetString(6),
							DisplayName = c.GetString(7),
							LCN = c.GetString(6)
						};

						list.Add(channel);

						Mvx.TaggedTrace("DroidTVScanService", channel.ToString());
					}
				}
				// The cursor is closed whether or not it had rows. A null cursor or one with no
				// rows yields an empty list.
				c?.Close();
			}

			return list;
		}

		public string GetChannelLogoURI(long channelId)
		{
			return TvContract.BuildChannelLogoUri(channelId).ToString();
		}

		public TerrestrialChannel TryGetChannel(string lcn)
		{
			// Re-queries the provider on every call. Returns the first channel whose LCN equals
			// lcn by exact string comparison, or null when none does.
			return GetTerrestrialChannels().Find(obj => obj.LCN == lcn);
		}

        public PlaybackConfigResponse GetDTVPlaybackConfigResponse(TerrestrialChannel tc, AssetBase asset)
        {
            return new PlaybackConfigResponse
            {
                PlayerConfig = GetDTVPlaybackConfig(tc, asset)
            };
        }

		PlaybackConfig GetDTVPlaybackConfig(TerrestrialChannel tc, AssetBase asset)
		{
			PlaybackConfig config = new PlaybackConfig();

			var videoStream = GetDTVVideoStream(tc, asset);

			// The stream is stored under the key "dvb", and its LicenceUrl, which holds the TV
			// input id, is copied to FullLicenceUrl.
			config.Streams.Add("dvb", videoStream);
			config.FullLicenceUrl = videoStream.LicenceUrl;
			// The session id and cast token are fixed literals, not values obtained from a server.
			config.SessionId = "noSessionID";
			config.ChromeCastToken = "noCastToken";
			config.ProgressTiming = 300;
			config.TrackSession = false; // We don't want to push events

			return config;
		}

		VideoStream GetDTVVideoStream(TerrestrialChannel tc, AssetBase asset)
		{
			// StreamUrl is the content URI of the channel row, built from its provider _id.
			// LicenceUrl carries the input id rather than a URL.
			var videoStream = new VideoStream()
			{
				StreamUrl = TvContract.BuildChannelUri(tc.Id).ToString(),
				LicenceUrl = tc.InputId
			};
			return videoStream;
		}

        public List<EPGItem> GetEPGItemsForChannel(Channel c, DateTime startTime, DateTime endTime, int limit)
        {
            // Both bounds are converted to UTC, then turned into millisecond offsets from
            // DateTimeExtensions.Epoch() for the programs URI.
            var localStart = startTime.ToUniversalTime();
            var localEnd = endTime.ToUniversalTime();
            var list = new List<EPGItem>();

            // A channel with no local match by LCN yields an empty list.
            var local = TryGetChannel(c.LCN);

            if (local != null)
            {
                var programsUri = TvContract.BuildProgramsUriForChannel(
                    local.Id,
                    (long)(localStart - Phoenix.Core.DateTimeExtensions.Epoch()).TotalMilliseconds,
                    (long)(localEnd - Phoenix.Core.DateTimeExtensions.Epoch()).TotalMilliseconds);

                Mvx.TaggedTrace("FTAEPG", "{0} uri {1}", c.Name, programsUri);

                var cur = Application.Context.ContentResolver.Query(programsUri,
                    new string[] { "_id", "title", "episode_title", "short_description", "content_rating", "start_time_utc_millis", "end_time_utc_millis" },
                    null, null, null);

                var size = 0;

                if (cur != null && cur.Count > 0)
                {
                    // At most limit rows are read, so a limit of zero or less returns an empty
                    // list.
                    while (cur.MoveToNext() && size < limit)
                    {
                        size++;

                        // Provider times are in UTC milliseconds, and integer division turns them
                        // into whole seconds. For example, 3600000 and 5400000 become 3600 and
                        // 5400, and Duration below becomes "1800".
                        var startTimeUTC = cur.GetLong(5) / 1000;
                        var endTimeUTC = cur.GetLong(6) / 1000;
                        var rating = cur.GetString(4);

                        // Starts from the channel default, which is kept when a non-empty rating
                        // string fails to parse, because that exception is swallowed. An empty or
                        // null rating gives Unclassified instead.
                        var classification = c.DefaultRating;

                        if (!string.IsNullOrEmpty(rating))
                        {
                            try
                            {
                                classification = TvContentRating.UnflattenFromString(rating).ToClassificationCategory();
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else
                        {
                            classification = ClassificationCategory.Unclassified;
                        }

                        Mvx.TaggedTrace("FTAEPG", "Name: {0}, Start: {1}, Stop: {2}, Rating: {3}",
                                        cur.GetString(1),
                                        startTimeUTC,
                                        endTimeUTC,
                                        rating);

                        list.Add(new EPGItem
                        {
                            ChannelAssetId = c.Id,
                            ChannelId = c.ChannelId,
                            Tag = c.Code,
                            EventTitle = cur.GetString(1),
                            EpisodeTitle = cur.GetString(2),
                            Description = cur.GetString(3),
                            Rating = classification.ToClassificationCategory(),
                            Duration = string.Format("{0}", endTimeUTC - startTimeUTC),
                            _startTimeUTC = string.Format("{0}",startTimeUTC),
                            _endTimeUTC = string.Format("{0}", endTimeUTC)
                        });
                    }
                }
                cur?.Close();
            }

            return list;
        }
	}
}
