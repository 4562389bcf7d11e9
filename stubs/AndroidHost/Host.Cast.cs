// Part of the host: a cast receiver on the device's network (the device part of stubs/GoogleCast,
// CastReceiver), which the host adds to the app's media router and plays as the receiver would.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Gms.Cast;
using Android.Support.V7.Media;

namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>The receiver that "cast &lt;name&gt;" put on the network; null before.</summary>
        public CastReceiver CastReceiver { get; private set; }

        /// <summary>
        /// "cast &lt;name&gt;" puts a receiver of that name on the network (a route of the app's
        /// router); "cast play", "cast pause", "cast finish", "cast fail" tell it what its player does.
        /// </summary>
        void Cast(string rest)
        {
            switch (rest)
            {
                case "play":
                    Receiver().Play();
                    break;
                case "pause":
                    Receiver().Pause();
                    break;
                case "finish":
                    Receiver().Finish();
                    break;
                case "fail":
                    Receiver().Fail();
                    break;
                default:
                    CastReceiver = new CastReceiver("cast-" + rest.GetHashCode().ToString("x8"), rest, "Chromecast");
                    MediaRouter.GetInstance(Application.Context).AddRoute(CastReceiver);
                    break;
            }
        }

        /// <summary>What the receiver shows, for the screen: its name, its player's state and the media it holds.</summary>
        IEnumerable<string> CastLines()
        {
            if (CastReceiver?.Media == null)
            {
                return Enumerable.Empty<string>();
            }

            var states = new[] { "unknown", "idle", "playing", "paused", "buffering" };
            return new[] { "cast " + Quote(CastReceiver.Device.FriendlyName) + " " + states[CastReceiver.PlayerState] + " " + CastReceiver.Media };
        }

        CastReceiver Receiver() => CastReceiver ?? throw new CommandException("no cast receiver (cast <name> adds one)");
    }
}
