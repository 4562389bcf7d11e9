using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Media.TV;
using Android.OS;
using Android.Views;
using OBSAFEN.Core;

namespace OBSAFEN.Droid.TV
{
    /// <summary>
    /// Plays a free-to-air channel of the TV's tuner in a TvView, its fragment view. The item's
    /// stream URL is the channel's URI in the TV provider and its licence URL the id of the tuner's
    /// TV input. The status follows the TV input: LOADING while it tunes, PLAYING once it says the
    /// video is available (or that only audio is), BUFFERING while it buffers; a weak signal
    /// (PE8003) or any other loss of the video (PE8100) is an error. A broadcast has no timeline:
    /// positions and durations are zero, and it can be neither paused nor sought.
    /// </summary>
    public class XSUFTATVPlayer : MELVOTRADroidPlayer, IXSUPlayer
    {
        const string WeakSignalErrorCode = "PE8003";
        const string PlayerErrorCode = "PE8100";

        TvView _tvView;
        bool _tuned;
        bool _muted;
        bool _cleanedUp;

        public TimeSpan Position
        {
            get { return TimeSpan.Zero; }
        }

        public TimeSpan Duration
        {
            get { return TimeSpan.Zero; }
        }

        public TimeSpan StreamPosition
        {
            get { return TimeSpan.Zero; }
        }

        public TimeSpan StreamDuration
        {
            get { return TimeSpan.Zero; }
        }

        public TimeSpan ContentPosition
        {
            get { return TimeSpan.Zero; }
        }

        public TimeSpan ContentDuration
        {
            get { return TimeSpan.Zero; }
        }

        public MELVOTRATimeSpan CurrentAd
        {
            get { return null; }
        }

        public MELVOTRABitrate Bitrate { get; } = MELVOTRABitrate.FromBPS(0);

        public bool Muted
        {
            get { return _muted; }
            set
            {
                _muted = value;
                OnMainThread(() => _tvView?.SetStreamVolume(value ? 0f : 1f));
            }
        }

        public bool Supports(MELVOTRAStreamType streamType)
        {
            return streamType == MELVOTRAStreamType.FREE_TO_AIR;
        }

        /// <summary>
        /// The TV view is the only surface; the bundle has nothing for it.
        /// </summary>
        public void ApplyBundle(IXSUPlayerBundle bundle)
        {
        }

        /// <summary>
        /// A broadcast carries no ad breaks.
        /// </summary>
        public void RegisterCuepoints(List<MELVOTRACuePoint> cuepoints)
        {
        }

        public Task<bool> Play(MELVOTRAVideoItem item)
        {
            return OnMainThread(() => PlayNow(item ?? CurrentItem));
        }

        public void Pause()
        {
        }

        public Task Seek(TimeSpan position)
        {
            return Task.CompletedTask;
        }

        public Task Stop(MELVOTRAPlayerStopReason reason)
        {
            return OnMainThread(StopNow);
        }

        public void Cleanup(MELVOTRAPlayerStopReason reason)
        {
            OnMainThread(() =>
            {
                StopNow();
                CurrentItem = null;
                _cleanedUp = true;
                SetStatus(MELVOTRAPlayerStatus.INACTIVE);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _tvView = new TvView(container?.Context ?? Activity);
            _tvView.SetCallback(new InputCallback(this));
            _tvView.SetStreamVolume(_muted ? 0f : 1f);
            var status = Status;
            if (CurrentItem != null && status != MELVOTRAPlayerStatus.STOPPED && status != MELVOTRAPlayerStatus.INACTIVE)
            {
                SetStatus(MELVOTRAPlayerStatus.LOADING);
                Tune();
            }

            return _tvView;
        }

        public override void OnDestroyView()
        {
            _tvView.Reset();
            _tvView = null;
            _tuned = false;
            base.OnDestroyView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_cleanedUp)
            {
                Cleanup(MELVOTRAPlayerStopReason.User);
            }

            base.Dispose(disposing);
        }

        bool PlayNow(MELVOTRAVideoItem item)
        {
            if (_cleanedUp || item == null)
            {
                return false;
            }

            if (!Supports(item.StreamType) || string.IsNullOrEmpty(item.StreamUrl) || string.IsNullOrEmpty(item.LicenceUrl))
            {
                ReportError(PlayerErrorCode, "No channel to tune");
                return false;
            }

            var status = Status;
            if (ReferenceEquals(item, CurrentItem) && status != MELVOTRAPlayerStatus.STOPPED && status != MELVOTRAPlayerStatus.INACTIVE)
            {
                return true;
            }

            CurrentItem = item;
            SetStatus(MELVOTRAPlayerStatus.LOADING);
            Tune();
            return true;
        }

        /// <summary>
        /// Tunes the view to the item's channel; without a view yet, the view tunes once created.
        /// </summary>
        void Tune()
        {
            _tuned = false;
            if (_tvView != null)
            {
                _tvView.Tune(CurrentItem.LicenceUrl, Android.Net.Uri.Parse(CurrentItem.StreamUrl));
                _tuned = true;
            }
        }

        void StopNow()
        {
            _tvView?.Reset();
            _tuned = false;
            var status = Status;
            if (status != MELVOTRAPlayerStatus.INACTIVE && status != MELVOTRAPlayerStatus.STOPPED)
            {
                SetStatus(MELVOTRAPlayerStatus.STOPPED);
            }
        }

        bool IsTunedTo(string inputId)
        {
            return _tuned && CurrentItem != null && CurrentItem.LicenceUrl == inputId;
        }

        void OnVideoAvailable(string inputId)
        {
            if (IsTunedTo(inputId))
            {
                SetStatus(MELVOTRAPlayerStatus.PLAYING);
            }
        }

        void OnVideoUnavailable(string inputId, VideoUnavailableReason reason)
        {
            if (!IsTunedTo(inputId))
            {
                return;
            }

            switch (reason)
            {
                case VideoUnavailableReason.Tuning:
                    SetStatus(MELVOTRAPlayerStatus.LOADING);
                    break;
                case VideoUnavailableReason.Buffering:
                    SetStatus(MELVOTRAPlayerStatus.BUFFERING);
                    break;
                case VideoUnavailableReason.AudioOnly:
                    SetStatus(MELVOTRAPlayerStatus.PLAYING);
                    break;
                case VideoUnavailableReason.WeakSignal:
                    ReportError(WeakSignalErrorCode, "The TV signal is too weak");
                    break;
                default:
                    ReportError(PlayerErrorCode, "The channel's video is not available");
                    break;
            }
        }

        sealed class InputCallback : TvView.TvInputCallback
        {
            readonly XSUFTATVPlayer _player;

            public InputCallback(XSUFTATVPlayer player)
            {
                _player = player;
            }

            public override void OnVideoAvailable(string inputId)
            {
                _player.OnVideoAvailable(inputId);
            }

            public override void OnVideoUnavailable(string inputId, VideoUnavailableReason reason)
            {
                _player.OnVideoUnavailable(inputId, reason);
            }
        }
    }
}
