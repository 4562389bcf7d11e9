/*
 * Hosts each Android player as a fragment inside a test activity on an ActivityThread running on
 * the test's own thread, drives it with Play, Pause and Seek, and records every status change and
 * error it raises. Time moves only when a test calls Advance, which steps ExoPlayer's clock and
 * then runs the queued main-thread work, or when a test fires the TV view's notifications by hand.
 * Host must be called first in each test; Dispose releases the player and puts back the
 * synchronization context the test started with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media.TV;
using Android.OS;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Dash;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.Source.Smoothstreaming;
using OBSAFEN.Core;
using OBSAFEN.Droid;
using OBSAFEN.Droid.TV;
using Xunit;

namespace Zenvimex.Tests.OBSAFEN
{
    /// <summary>
    /// The Android players as the player view hosts them: a fragment in an activity, on the Android
    /// stand-in's main thread (the test's thread), with ExoPlayer's and the TV input's time given by
    /// the test.
    /// </summary>
    public class AndroidPlayerTests : IDisposable
    {
        const string Channel = "content://android.media.tv/channel/7";
        const string TunerInput = "com.example.tuner/.TunerInputService";

        /// <summary>
        /// Captured at construction so Dispose can restore it once the activity thread has run on
        /// this thread.
        /// </summary>
        readonly SynchronizationContext _previous = SynchronizationContext.Current;
        readonly ActivityThread _thread = new ActivityThread();
        /// <summary>
        /// Filled by the handlers Host attaches, so they hold only what happened after hosting;
        /// tests compare whole sequences.
        /// </summary>
        readonly List<MELVOTRAPlayerStatus> _statuses = new List<MELVOTRAPlayerStatus>();
        readonly List<MELVOTRAPlayerErrorEventArgs> _errors = new List<MELVOTRAPlayerErrorEventArgs>();
        IXSUPlayer _player;

        public class PlayerActivity : Android.Support.V4.App.FragmentActivity
        {
            public const int ContainerId = 0x7f0a0001;

            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                // The frame gets the container id so Host's fragment transaction has a view to put
                // the player in.
                SetContentView(new FrameLayout(this) { Id = ContainerId });
            }
        }

        T Host<T>(T player) where T : Android.Support.V4.App.Fragment, IXSUPlayer
        {
            _thread.Start(typeof(AndroidPlayerTests).Assembly);
            _thread.StartActivity(new Intent(_thread.Application, typeof(PlayerActivity)));
            var activity = (PlayerActivity)_thread.TopActivity;
            // A fragment commit only schedules the change; RunPending carries it out on this
            // thread before the handlers are attached, so nothing raised while hosting is
            // recorded.
            activity.SupportFragmentManager.BeginTransaction().Replace(PlayerActivity.ContainerId, player).Commit();
            _thread.RunPending();
            player.StateChanged += (sender, e) => _statuses.Add(e.NewStatus);
            player.Error += (sender, e) => _errors.Add(e);
            _player = player;
            return player;
        }

        MELVOTRAExoPlayer Exo(IXSUAdStreamPositionConverter converter = null)
        {
            return Host(new MELVOTRAExoPlayer(null, converter ?? new MELVOTRAAdStreamPositionConverter()));
        }

        static MELVOTRAVideoItem Item(string url, MELVOTRAStreamType type, double resumeFrom = 0, bool autoPlay = true)
        {
            return new MELVOTRAVideoItem(url, null, TunerInput, TimeSpan.FromSeconds(resumeFrom), type, false, false, null, autoPlay: autoPlay);
        }

        static string Media(string name, double seconds)
        {
            // A new GUID segment per call keeps each registered media unique, so durations set by
            // one test cannot reach another; the name stays last so its extension is kept.
            var url = "http://media.test/" + Guid.NewGuid().ToString("N") + "/" + name;
            ExoPlayerHost.SetMedia(url, TimeSpan.FromSeconds(seconds), 800000, 2500000);
            return url;
        }

        /// <summary>
        /// Called on the main thread, a player's call is done when it returns.
        /// </summary>
        static bool Done(Task<bool> call)
        {
            // The call must already have finished; reading Result on an unfinished task would
            // block the only thread that could finish it.
            Assert.True(call.IsCompleted);
            return call.Result;
        }

        void Advance(double seconds)
        {
            ExoPlayerHost.Advance(TimeSpan.FromSeconds(seconds));
            // Events caused by the time step are delivered when the pending main-thread work runs
            // here, so checks after Advance see them.
            _thread.RunPending();
        }

        public void Dispose()
        {
            (_player as Java.Lang.Object)?.Dispose();
            // Runs the work queued by the release before the context is put back.
            _thread.RunPending();
            SynchronizationContext.SetSynchronizationContext(_previous);
        }

        [Theory]
        [InlineData(MELVOTRAStreamType.HLS, typeof(HlsMediaSource), 0, true)]
        [InlineData(MELVOTRAStreamType.DASH, typeof(DashMediaSource), 30, true)]
        [InlineData(MELVOTRAStreamType.SMOOTHSTREAM, typeof(SsMediaSource), 45, true)]
        [InlineData(MELVOTRAStreamType.Mp4VoD, typeof(ExtractorMediaSource), 90, false)]
        public void PlayLoadsTheItemAndPlaysFromItsResumePoint(MELVOTRAStreamType type, Type sourceType, double resumeFrom, bool autoPlay)
        {
            var player = Exo();
            var url = Media("stream", 600);

            // Play returns true at once, but only LOADING is raised until time moves; after one
            // second the item sits at its resume point, PLAYING with auto-play and READY without.
            Assert.True(Done(player.Play(Item(url, type, resumeFrom, autoPlay))));
            _thread.RunPending();
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING }, _statuses);
            var source = ExoPlayerHost.Players.Single().MediaSource;
            Assert.IsType(sourceType, source);
            Assert.Equal(url, source.Uri.ToString());

            Advance(1);
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING, autoPlay ? MELVOTRAPlayerStatus.PLAYING : MELVOTRAPlayerStatus.READY }, _statuses);
            Assert.Equal(TimeSpan.FromSeconds(resumeFrom), player.Position);
            Assert.Equal(TimeSpan.FromSeconds(600), player.Duration);

            // The position moves only while playing: DASH goes from 30 to 40, while MP4 without
            // auto-play stays at 90.
            Advance(10);
            Assert.Equal(TimeSpan.FromSeconds(resumeFrom + (autoPlay ? 10 : 0)), player.Position);
        }

        [Theory]
        [InlineData(true, 120, MELVOTRAPlayerStatus.PLAYING)]
        [InlineData(false, 45, MELVOTRAPlayerStatus.PAUSED)]
        public void ASeekLandsWhereAskedAndPlaybackGoesOnAsBefore(bool playing, double target, MELVOTRAPlayerStatus after)
        {
            var player = Exo();
            var item = Item(Media("seek.m3u8", 600), MELVOTRAStreamType.HLS);
            player.Play(item);
            // One second loads and twenty play, so the position is 20 seconds before the optional
            // pause.
            Advance(1);
            Advance(20);
            if (!playing)
            {
                player.Pause();
                _thread.RunPending();
            }
            // Cleared so only the seek's own transitions are compared.
            _statuses.Clear();

            var seek = player.Seek(TimeSpan.FromSeconds(target));
            _thread.RunPending();
            Assert.True(seek.IsCompleted);
            Assert.Equal(TimeSpan.FromSeconds(target), player.Position);
            Assert.Equal(new[] { MELVOTRAPlayerStatus.SEEKING }, _statuses);

            // After the seek, playback returns to its earlier state: seeking to 120 while playing
            // reaches 125 five seconds later, while 45 when paused stays at 45.
            Advance(1);
            Advance(5);
            Assert.Equal(new[] { MELVOTRAPlayerStatus.SEEKING, after }, _statuses);
            Assert.Equal(TimeSpan.FromSeconds(target + (playing ? 5 : 0)), player.Position);
        }

        [Fact]
        public void PauseAndResumeKeepThePosition()
        {
            var player = Exo();
            var item = Item(Media("pause.m3u8", 600), MELVOTRAStreamType.HLS);
            player.Play(item);
            Advance(1);
            Advance(20);

            player.Pause();
            _thread.RunPending();
            // While paused, thirty seconds pass without moving the position from 20.
            Advance(30);
            Assert.Equal(TimeSpan.FromSeconds(20), player.Position);

            // Playing the same item again resumes from 20 without a second LOADING, and five
            // seconds bring it to 25.
            Assert.True(Done(player.Play(item)));
            _thread.RunPending();
            Advance(5);
            Assert.Equal(TimeSpan.FromSeconds(25), player.Position);
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING, MELVOTRAPlayerStatus.PLAYING, MELVOTRAPlayerStatus.PAUSED, MELVOTRAPlayerStatus.PLAYING }, _statuses);
        }

        [Fact]
        public void ReachingTheEndStopsThePlayerAtTheEnd()
        {
            var player = Exo();
            TimeSpan positionWhenStopped = TimeSpan.MinValue;
            // Records the position at the moment STOPPED is raised, before any later time step can
            // change it.
            player.StateChanged += (sender, e) => positionWhenStopped = e.NewStatus == MELVOTRAPlayerStatus.STOPPED ? player.Position : positionWhenStopped;
            player.Play(Item(Media("end.m3u8", 60), MELVOTRAStreamType.HLS));
            Advance(1);
            Advance(40);
            Assert.Equal(MELVOTRAPlayerStatus.PLAYING, player.Status);

            // The media lasts 60 seconds; at 41 it still plays, and 40 more take it past the end,
            // where it stops at exactly 60 with no error.
            Advance(40);
            Assert.Equal(MELVOTRAPlayerStatus.STOPPED, _statuses.Last());
            Assert.Equal(TimeSpan.FromSeconds(60), positionWhenStopped);
            Assert.Empty(_errors);
        }

        [Fact]
        public void AStreamThatCannotLoadReportsThePlayersError()
        {
            var player = Exo();
            // The .invalid host never resolves, so within two time steps the load fails with one
            // PE8100 error of severity ERROR, and the status goes to STOPPED.
            player.Play(Item("http://media.invalid/b.mpd", MELVOTRAStreamType.DASH));
            Advance(1);
            Advance(1);

            var error = Assert.Single(_errors);
            Assert.Equal("PE8100", error.ErrorCode);
            Assert.Equal(MELVOTRASeverity.ERROR, error.Severity);
            // The ExoPlayer exception may be the error's own exception or wrapped one level inside
            // it.
            Assert.NotNull(error.Exception as ExoPlaybackException ?? error.Exception.InnerException as ExoPlaybackException);
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING, MELVOTRAPlayerStatus.STOPPED }, _statuses);
        }

        [Fact]
        public void AFreeToAirChannelPlaysOnceTheTvInputHasItsVideo()
        {
            var player = Host(new XSUFTATVPlayer());
            Assert.True(Done(player.Play(Item(Channel, MELVOTRAStreamType.FREE_TO_AIR))));

            // The free-to-air player's view is a TvView tuned with the item's input id and channel
            // URI, and it stays in LOADING until video is reported.
            var tv = (TvView)player.View;
            Assert.Equal(TunerInput, tv.InputId);
            Assert.Equal(Channel, tv.ChannelUri.ToString());
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING }, _statuses);

            tv.NotifyVideoAvailable();
            Assert.Equal(new[] { MELVOTRAPlayerStatus.LOADING, MELVOTRAPlayerStatus.PLAYING }, _statuses);
        }

        [Theory]
        [InlineData(VideoUnavailableReason.Tuning, MELVOTRAPlayerStatus.LOADING, null)]
        [InlineData(VideoUnavailableReason.Buffering, MELVOTRAPlayerStatus.BUFFERING, null)]
        [InlineData(VideoUnavailableReason.WeakSignal, MELVOTRAPlayerStatus.STOPPED, "PE8003")]
        [InlineData(VideoUnavailableReason.Unknown, MELVOTRAPlayerStatus.STOPPED, "PE8100")]
        public void AFreeToAirChannelWithoutVideoWaitsOrReportsAnError(VideoUnavailableReason reason, MELVOTRAPlayerStatus status, string errorCode)
        {
            var player = Host(new XSUFTATVPlayer());
            player.Play(Item(Channel, MELVOTRAStreamType.FREE_TO_AIR));
            var tv = (TvView)player.View;
            // Video is made available first, so each reason is checked as a loss during playback.
            tv.NotifyVideoAvailable();

            tv.NotifyVideoUnavailable(reason);
            Assert.Equal(status, player.Status);
            // SingleOrDefault also asserts at most one error; tuning and buffering raise none,
            // while the two stopping reasons carry their own codes.
            Assert.Equal(errorCode, _errors.SingleOrDefault()?.ErrorCode);
        }
    }
}
