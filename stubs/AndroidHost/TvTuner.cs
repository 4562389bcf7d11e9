// stubs/AndroidHost: stands in for the TV's tuner and the TV provider (android.media.tv) that it
// fills, which the Play app's scan service talks to: a scan (the ACTION_START_SCAN broadcast) finds
// the channels of tuner.json whose LCN it asks for and answers with SCAN_STATUS broadcasts (in
// progress, then complete with the number found); the provider then lists the found channels of the
// tuner's input and their programmes. Before any scan it holds none. A view tuned to a found channel
// of its input gets the channel's video.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Database;

namespace AndroidHost
{
    /// <summary>The tuner and its provider for one run of the host.</summary>
    public sealed class TvTuner
    {
        const string StartScan = "com.technicolor.android.dtvscan.action.ACTION_START_SCAN";
        const string CancelScan = "com.technicolor.android.dtvscan.action.ACTION_CANCEL_SCAN";
        const string ScanStatus = "com.technicolor.android.dtvscan.SCAN_STATUS";

        /// <summary>How long a scan takes, in two halves (each ends with a status broadcast).</summary>
        const long ScanHalfMs = 300;

        readonly ActivityThread _process;
        readonly Android.OS.Handler _handler = new Android.OS.Handler(Android.OS.Looper.MainLooper);
        readonly string _inputId;
        readonly List<JsonElement> _onAir;
        List<JsonElement> _found = new List<JsonElement>();

        public TvTuner(ActivityThread process)
        {
            _process = process;
            using (var stream = typeof(TvTuner).Assembly.GetManifestResourceStream("tuner.json"))
            {
                var data = JsonDocument.Parse(stream).RootElement.Clone();
                _inputId = data.GetProperty("inputId").GetString();
                _onAir = data.GetProperty("channels").EnumerateArray().ToList();
            }
        }

        /// <summary>The LCNs of the channels that the last scan found.</summary>
        public IEnumerable<string> Found => _found.Select(c => c.GetProperty("lcn").GetString());

        /// <summary>A broadcast that no part of the app answered: the tuner's, when it asks for a scan or stops one.</summary>
        public void OnBroadcast(object sender, Intent intent)
        {
            if (intent.Action == StartScan)
            {
                var lcns = JsonDocument.Parse(intent.GetStringExtra("params") ?? "{}").RootElement.TryGetProperty("LCNScanList", out var list)
                    ? list.EnumerateArray().Select(x => x.ToString()).ToList()
                    : new List<string>();
                var found = _onAir.Where(c => lcns.Contains(c.GetProperty("lcn").GetString())).ToList();
                _handler.PostDelayed(() => Status("in-progress", 50, found.Count / 2), ScanHalfMs);
                _handler.PostDelayed(() =>
                {
                    _found = found;
                    Status("complete", 100, found.Count);
                }, 2 * ScanHalfMs);
            }
            else if (intent.Action == CancelScan)
            {
                _handler.RemoveCallbacksAndMessages(null);
                Status("cancelled", 0, 0);
            }
        }

        /// <summary>
        /// A view tuned to a channel of the tuner's input: when the last scan found the channel, the
        /// tuner locks on and says its video is there (on the main queue, unless the view has
        /// been tuned elsewhere since).
        /// </summary>
        public void OnTune(Android.Media.TV.TvView view)
        {
            var channel = view.ChannelUri;
            if (view.InputId == _inputId && _found.Any(c => channel?.Path == "/channel/" + c.GetProperty("id").GetInt64().ToString(CultureInfo.InvariantCulture)))
            {
                _handler.Post(() =>
                {
                    if (view.ChannelUri == channel)
                    {
                        view.NotifyVideoAvailable();
                    }
                });
            }
        }

        void Status(string status, int progress, int channels)
        {
            var intent = new Intent(ScanStatus);
            intent.PutExtra("status", status);
            intent.PutExtra("progress", progress);
            intent.PutExtra("nb_channels", channels);
            _process.SendBroadcast(intent);
        }

        /// <summary>
        /// content://android.media.tv/channel?input=.. (the found channels of the tuner's input) and
        /// /program?channel=..&amp;start_time=..&amp;end_time=.. (the channel's programmes that overlap
        /// the span, milliseconds since 1970), in the projection's columns.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection)
        {
            var cursor = new MatrixCursor(projection);
            var path = uri.Path?.Trim('/');
            if (path == "channel" && uri.GetQueryParameter("input") == _inputId)
            {
                foreach (var channel in _found)
                {
                    cursor.AddRow(projection.Select(column => ChannelColumn(channel, column)).ToArray());
                }
            }
            else if (path == "program")
            {
                var channel = _found.FirstOrDefault(c => c.GetProperty("id").GetInt64().ToString(CultureInfo.InvariantCulture) == uri.GetQueryParameter("channel"));
                var from = long.Parse(uri.GetQueryParameter("start_time"), CultureInfo.InvariantCulture);
                var to = long.Parse(uri.GetQueryParameter("end_time"), CultureInfo.InvariantCulture);
                if (channel.ValueKind == JsonValueKind.Object)
                {
                    foreach (var row in Programmes(channel, from, to))
                    {
                        cursor.AddRow(projection.Select(column => row.TryGetValue(column, out var value) ? value : null).ToArray());
                    }
                }
            }

            return cursor;
        }

        static object ChannelColumn(JsonElement channel, string column)
        {
            switch (column)
            {
                case "_id": return channel.GetProperty("id").GetInt64();
                case "type": return "TYPE_DVB_T";
                case "service_type": return "SERVICE_TYPE_AUDIO_VIDEO";
                case "original_network_id": return channel.GetProperty("onid").GetInt32();
                case "transport_stream_id": return channel.GetProperty("tsid").GetInt32();
                case "service_id": return channel.GetProperty("sid").GetInt32();
                case "display_number": return channel.GetProperty("lcn").GetString();
                case "display_name": return channel.GetProperty("name").GetString();
                default: return null;
            }
        }

        /// <summary>The channel's daily programmes repeated for each day that the span touches, those that overlap it.</summary>
        static IEnumerable<Dictionary<string, object>> Programmes(JsonElement channel, long fromMs, long toMs)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var id = 0L;
            for (var day = epoch.AddMilliseconds(fromMs).Date; day <= epoch.AddMilliseconds(toMs).Date; day = day.AddDays(1))
            {
                foreach (var programme in channel.GetProperty("programmes").EnumerateArray())
                {
                    var start = (long)(day + TimeOfDay(programme.GetProperty("start").GetString()) - epoch).TotalMilliseconds;
                    var end = (long)(day + TimeOfDay(programme.GetProperty("end").GetString()) - epoch).TotalMilliseconds;
                    id++;
                    if (end > fromMs && start <= toMs)
                    {
                        yield return new Dictionary<string, object>
                        {
                            ["_id"] = channel.GetProperty("id").GetInt64() * 10000 + id,
                            ["title"] = programme.GetProperty("title").GetString(),
                            ["episode_title"] = programme.GetProperty("episode").GetString(),
                            ["short_description"] = programme.GetProperty("description").GetString(),
                            ["content_rating"] = programme.GetProperty("rating").GetString(),
                            ["start_time_utc_millis"] = start,
                            ["end_time_utc_millis"] = end,
                        };
                    }
                }
            }
        }

        static TimeSpan TimeOfDay(string hhmm)
        {
            var parts = hhmm.Split(':');
            return TimeSpan.FromHours(int.Parse(parts[0], CultureInfo.InvariantCulture)) + TimeSpan.FromMinutes(int.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
