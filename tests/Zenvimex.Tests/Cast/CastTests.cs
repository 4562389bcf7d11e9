/*
 * Tests ChromeCastService against a scripted receiver held by CastHost. Each test connects first,
 * then drives the receiver by playing, finishing, failing or removing its route, and reads the
 * service's Status, CastState and connection history. A cast or load returns a task that stays
 * open until the receiver reacts. Tests therefore either wait on that task with host.Wait or poll
 * with host.WaitFor, and call host.Process.RunPending to drain queued work before asserting.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ChromecastLibrary;
using Phoenix.Core;
using Zenvimex.Core;
using Xunit;

namespace Zenvimex.Tests.Cast
{
    /// <summary>
    /// Casting a title to a Chromecast: ChromeCastService over the cast receiver, as the core's
    /// CastService uses it.
    /// </summary>
    public class CastTests
    {
        [Fact]
        public void CastingATitleAnswersTrueOnceTheReceiverPlays()
        {
            using (var host = new CastHost())
            {
                host.Connect();
                var cast = host.CastMovie();
                // The load reaches the receiver before anything plays, so the cast task must still
                // be open here: it completes only once playback starts.
                host.WaitFor(() => host.Receiver.Media != null);
                host.Process.RunPending();

                Assert.False(cast.IsCompleted);
                Assert.Equal("http://cdn.test/m1.mpd", host.Receiver.Media.ContentId);
                Assert.Equal("Movie m1", host.Receiver.Media.Metadata.GetString(Android.Gms.Cast.MediaMetadata.KeyTitle));
                Assert.Equal(90000, host.Receiver.StreamPosition);

                host.Receiver.Play();

                // Play is what resolves the task. The answer is true, and the service reports
                // MediaPlaying for the same title it was asked to cast.
                Assert.True(host.Wait(cast));
                Assert.Equal(CastStatus.MediaPlaying, host.Service.Status);
                Assert.True(host.Service.IsCastingActive());
                Assert.True(host.Service.IsAssetEqualToCurrentCastMedia(CastHost.Movie));
            }
        }

        [Fact]
        public void ConnectingToAReceiverReportsTheConnectionAndItsStatus()
        {
            using (var host = new CastHost())
            {
                Assert.Equal(PCLCastState.NotConnected, host.Service.CastState);

                host.Connect();

                Assert.Equal(new[] { true }, host.Connections);
                Assert.True(host.Service.IsConnected);
                Assert.Equal(PCLCastState.Connected, host.Service.CastState);
                Assert.Equal(CastStatus.Connected, host.Service.Status);
                Assert.Equal("Living Room TV", host.Service.ConnectedReciever.FriendlyName);
            }
        }

        [Fact]
        public void AFinishedTitleIsRecordedAsWatched()
        {
            using (var host = new CastHost())
            {
                host.Connect();
                // Playing as soon as media loads lets the cast task resolve without a separate
                // Play call.
                host.Receiver.MediaLoaded += (sender, media) => host.Receiver.Play();
                Assert.True(host.Wait(host.CastMovie()));

                host.Receiver.Finish();
                // UpdateCompletionAsync is recorded with the asset at index 0 and the completion
                // at index 1. The wait ends only once a completion of exactly 1 has been passed
                // for the finished title.
                host.WaitFor(() => host.ContinueWatching.CallsTo("UpdateCompletionAsync").Any(args => (double)args[1] == 1));

                Assert.Equal(CastStatus.Finished, host.Service.Status);
                Assert.Equal("m1", ((AssetBase)host.ContinueWatching.CallsTo("UpdateCompletionAsync").Last()[0]).Id);
            }
        }

        [Fact]
        public void ALoadThatTheReceiverFailsAnswersFalse()
        {
            using (var host = new CastHost())
            {
                host.Connect();
                host.Receiver.MediaLoaded += (sender, media) => host.Receiver.Fail();
                var clock = Stopwatch.StartNew();

                // The 10-second timeout is far above the 2-second bound checked next, so a false
                // answer within that bound shows a receiver failure ends the load without waiting
                // out the timeout.
                Assert.False(host.Wait(host.Cast.LoadMediaAsync(new CastMedia { URL = "http://cdn.test/m1.mpd" }, TimeSpan.FromSeconds(10))));
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(2));
                Assert.Equal(CastStatus.MediaErrored, host.Service.Status);
            }
        }

        [Fact]
        public void ALoadThatNeverPlaysAnswersFalseAfterTheTimeout()
        {
            using (var host = new CastHost())
            {
                host.Connect();
                var clock = Stopwatch.StartNew();

                // With no play and no failure, the load waits out its 300 ms timeout. The 3000 ms
                // upper bound leaves room for scheduling, and the status stays MediaStarting
                // rather than MediaErrored.
                Assert.False(host.Wait(host.Cast.LoadMediaAsync(new CastMedia { URL = "http://cdn.test/m1.mpd" }, TimeSpan.FromMilliseconds(300))));
                Assert.InRange(clock.ElapsedMilliseconds, 300, 3000);
                Assert.Equal(CastStatus.MediaStarting, host.Service.Status);
            }
        }

        [Fact]
        public void LosingTheSessionReportsNotConnected()
        {
            using (var host = new CastHost())
            {
                host.Connect();

                // Removing the route ends the session. Connections then holds the earlier connect
                // followed by a disconnect, and the connected receiver is cleared.
                host.Router.RemoveRoute(host.Route);
                host.Process.RunPending();

                Assert.Equal(new[] { true, false }, host.Connections);
                Assert.False(host.Service.IsConnected);
                Assert.Equal(CastStatus.NotConnected, host.Service.Status);
                Assert.Equal(PCLCastState.NoDevicesAvailable, host.Service.CastState);
                Assert.Null(host.Service.ConnectedReciever);
            }
        }
    }
}
