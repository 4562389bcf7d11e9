// Stand-in for ExoPlayer 2's Timeline: the windows and periods of the prepared media, as the
// player tells its listeners once the media is loaded.
namespace Com.Google.Android.Exoplayer2
{
    public abstract partial class Timeline : Java.Lang.Object
    {
        public abstract int WindowCount { get; }

        public abstract int PeriodCount { get; }

        public bool IsEmpty
        {
            get { return WindowCount == 0; }
        }

        /// <summary>
        /// Fills the given window with the one at the index and returns it.
        /// </summary>
        public abstract Window GetWindow(int windowIndex, Window window);

        /// <summary>
        /// Fills the given period with the one at the index and returns it.
        /// </summary>
        public abstract Period GetPeriod(int periodIndex, Period period);

        /// <summary>
        /// What can be played: its length (C.TimeUnset when unknown), whether it can be sought
        /// and whether it grows (a live stream).
        /// </summary>
        public sealed partial class Window : Java.Lang.Object
        {
            public long DurationMs { get; internal set; }

            public bool IsSeekable { get; internal set; }

            public bool IsDynamic { get; internal set; }
        }

        public sealed partial class Period : Java.Lang.Object
        {
            public long DurationMs { get; internal set; }
        }
    }

    /// <summary>
    /// One period in one window, as a single media source gives: media of unknown length is live.
    /// </summary>
    internal sealed class SinglePeriodTimeline : Timeline
    {
        readonly long _durationMs;

        public SinglePeriodTimeline(long durationMs)
        {
            _durationMs = durationMs;
        }

        public override int WindowCount
        {
            get { return 1; }
        }

        public override int PeriodCount
        {
            get { return 1; }
        }

        public override Window GetWindow(int windowIndex, Window window)
        {
            window.DurationMs = _durationMs;
            window.IsDynamic = _durationMs == C.TimeUnset;
            window.IsSeekable = !window.IsDynamic;
            return window;
        }

        public override Period GetPeriod(int periodIndex, Period period)
        {
            period.DurationMs = _durationMs;
            return period;
        }
    }
}
