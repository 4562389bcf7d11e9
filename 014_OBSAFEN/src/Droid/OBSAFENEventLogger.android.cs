/*
 * Listens to ExoPlayer player, adaptive-media-source and video-renderer callbacks and turns most
 * of them into readable diagnostic strings that are passed to Log. It also raises three .NET
 * events: PlaybackError from load and player errors, BitrateChanged from video input format
 * changes, and VideoSizeChanged from video size changes. Times in the messages are seconds since
 * construction, built by SessionTimeString and TimeString. Track dumps read the
 * MappingTrackSelector given to the constructor rather than the groups passed to the callback. The
 * Timeline.Window and Timeline.Period fields are scratch objects that each timeline dump fills in
 * place.
 */
using System;
using Android.OS;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Decoder;
using Com.Google.Android.Exoplayer2.Metadata;
using Com.Google.Android.Exoplayer2.Metadata.Emsg;
using Com.Google.Android.Exoplayer2.Metadata.Id3;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Video;
using Java.Text;
using Java.Util;


namespace OBSAFEN.Droid
{
	/// <summary>
	/// Derives from Java.Lang.Object so an instance can be registered with the Java-side player as
	/// a listener; the callbacks are virtual so subclasses can add behaviour.
	/// </summary>
	public class MELVOTRAEventLogger : 
        Java.Lang.Object, 
        IPlayerEventListener, 
        IAdaptiveMediaSourceEventListener,
        IVideoRendererEventListener
	{
		/// <summary>
		/// Caps how many periods and how many windows OnTimelineChanged prints; anything beyond the
		/// cap is summarised as a single "..." line.
		/// </summary>
		const int MAX_TIMELINE_ITEM_LINES = 3;

		/// <summary>
		/// Taken from SystemClock.ElapsedRealtime, which is monotonic since boot, so session times
		/// do not jump when the wall clock changes.
		/// </summary>
		long _startTimeMs;


		/// <summary>
		/// Reused by every OnTimelineChanged call; timeline.GetPeriod and GetWindow overwrite their
		/// contents instead of allocating new objects per item.
		/// </summary>
		protected Timeline.Window _window;
		protected Timeline.Period _period;
		NumberFormat _timeFormat;
		protected MappingTrackSelector _trackSelector;

        /// <summary>
        /// Raised from OnPlayerError with the player's exception and from OnLoadError with a
        /// wrapped IOException; with no subscribers nothing happens.
        /// </summary>
        public event EventHandler<Exception> PlaybackError;
        protected void OnPlaybackError(Exception ex)
        {
            PlaybackError?.Invoke(this, ex);
        }

        public event EventHandler<OBSAFEN.Core.MELVOTRABitrate> BitrateChanged;
        protected void OnBitrateChanged(OBSAFEN.Core.MELVOTRABitrate newBitrate)
        {
            BitrateChanged?.Invoke(this, newBitrate);
        }

        public event EventHandler<VideoSizeChangedEventArgs> VideoSizeChanged;
        protected void OnVideoSizeChanged(VideoSizeChangedEventArgs args)
        {
            VideoSizeChanged?.Invoke(this, args);
        }

		/// <summary>
		/// The selector is kept for OnTracksChanged, which reads its CurrentMappedTrackInfo at
		/// callback time.
		/// </summary>
		public MELVOTRAEventLogger(MappingTrackSelector trackSelector)
		{
            _trackSelector = trackSelector;

			_window = new Timeline.Window();
			_period = new Timeline.Period();
			_startTimeMs = SystemClock.ElapsedRealtime();

            // Fixed English locale with exactly two fraction digits and no grouping, so 1234567 ms
            // prints as "1234.57" with a dot and no thousands separator on any device.
            _timeFormat = NumberFormat.GetInstance(new Locale("en"));
            _timeFormat.MinimumFractionDigits = 2;
            _timeFormat.MaximumFractionDigits = 2;
            _timeFormat.GroupingUsed = false;
		}

		/// <summary>
		/// Every diagnostic string in this class goes through here; the tag is the runtime type
		/// name, so subclasses get their own, or null when MELVOTRA.LoggingEnabled is off.
		/// </summary>
		protected void Log(string msg = "", params object[] fmt)
		{
			var tag = "";
			tag = string.IsNullOrEmpty(tag) ? GetType().Name : tag;
			tag = MELVOTRA.LoggingEnabled ? tag : null;
		}

		/// <summary>
		/// Builds one line per recognised entry, each starting with a newline and the prefix;
		/// entries of any other type add nothing, and empty metadata returns an empty string.
		/// </summary>
		string ExportMetadata(Metadata metadata, string prefix)
		{
			var msg = "";

			for (int i = 0; i < metadata.Length(); i++)
			{
				var entry = metadata.Get(i);
				if (entry is TextInformationFrame) {
					var textFrame = (TextInformationFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: value={1}", textFrame.Id, textFrame.Value);
				} else if (entry is UrlLinkFrame) {
					var urlFrame = (UrlLinkFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: url={1}", urlFrame.Id, urlFrame.Url);
				} else if (entry is PrivFrame) {
					var privFrame = (PrivFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: owner={1}", privFrame.Id, privFrame.Owner);
				} else if (entry is GeobFrame) {
					var geobFrame = (GeobFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: mimeType={1}, filename={2}, description={3}", geobFrame.Id, geobFrame.MimeType, geobFrame.Filename, geobFrame.Description);
				} else if (entry is ApicFrame) {
					var apicFrame = (ApicFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: mimeType={1}, description={2}", apicFrame.Id, apicFrame.MimeType, apicFrame.Description);
				} else if (entry is CommentFrame) {
					var commentFrame = (CommentFrame)entry;
					msg += "\n" + prefix + string.Format("{0}: language={1}, description={2}", commentFrame.Id, commentFrame.Language, commentFrame.Description);
				} else if (entry is Id3Frame) {
					var id3Frame = (Id3Frame)entry;
					msg += "\n" + prefix + string.Format("{0}", id3Frame.Id);
				} else if (entry is EventMessage) {
					var emsgFrame = (EventMessage)entry;
					msg += "\n" + prefix + string.Format("EMSG: scheme={0}, id={1}, value={2}", emsgFrame.SchemeIdUri, emsgFrame.Id, emsgFrame.Value);
				}
			}

			return msg;
		}

		string SessionTimeString()
		{
			// Elapsed time since construction, e.g. 2500 ms later this prints "2.50".
			long sessionTimeMs = SystemClock.ElapsedRealtime() - _startTimeMs;
			return TimeString(sessionTimeMs);
		}

		string TimeString(long timeMs)
		{
			// C.TimeUnset marks an unknown duration and prints "?"; otherwise milliseconds become
			// seconds, e.g. 1234 becomes "1.23".
			return timeMs == C.TimeUnset ? "?" : _timeFormat.Format(timeMs / 1000f);
		}

		/// <summary>
		/// Two overloads so both Java and .NET exceptions can be formatted; the exception text
		/// follows "]" directly with no separator.
		/// </summary>
		string ExportInternalError(string type, Java.Lang.Exception e)
		{
			return "internalError [" + SessionTimeString() + ", " + type + "]" + e;
		}
        string ExportInternalError(string type, Exception e)
        {
            return "internalError [" + SessionTimeString() + ", " + type + "]" + e;
        }

		string StateString(int state)
		{			
			switch (state)
			{
				case Player.StateBuffering:
					return "Buffering";
				case Player.StateEnded:
					return "Ended";
				case Player.StateIdle:
					return "Idle";
				case Player.StateReady:
					return "Ready";
				default:
					return "?Unknown?";
			}
		}
        
        string DiscontinuityReasonString(int reason)
		{
			return "?";
		}

		string RepeatModeString(int repeatMode)
		{
			switch (repeatMode)
			{
				case Player.RepeatModeOff:
					return "OFF";
				case Player.RepeatModeOne:
					return "ONE";
				case Player.RepeatModeAll:
					return "ALL";
				default:
					return "?";
			}
		}

		/// <summary>
		/// Adaptation needs at least two tracks in the group, so groups of zero or one track report
		/// "N/A" whatever the renderer says.
		/// </summary>
		public string AdaptiveSupportString(int trackCount, int adaptiveSupport)
		{			
			if (trackCount < 2)
			{
				return "N/A";
			}

			switch (adaptiveSupport)
			{
			    case RendererCapabilities.AdaptiveNotSeamless:
					return "YES_NOT_SEAMLESS";
				case RendererCapabilities.AdaptiveNotSupported:
					return "NO";
			}

			// Unknown flag values fall through both checks to "?".
			if (adaptiveSupport == RendererCapabilities.AdaptiveSeamless)
			{
				return "YES";
			}

			return "?";
		}

		/// <summary>
		/// Marked "[X]" only when a selection exists, points at this same group, and contains the
		/// track index; otherwise "[ ]".
		/// </summary>
		string TrackStatusString(ITrackSelection selection, TrackGroup group, int trackIndex)
		{
            return TrackStatusString(selection != null && selection.TrackGroup == group && selection.IndexOf(trackIndex) != C.IndexUnset);
		}

		string TrackStatusString(bool enabled)
		{
			return enabled ? "[X]" : "[ ]";
		}

		/// <summary>
		/// Maps a renderer's format-support flag to a label; values outside the five known flags
		/// give "?".
		/// </summary>
		string FormatSupportString(int formatSupport)
		{
			switch (formatSupport)
			{
				case RendererCapabilities.FormatHandled:
					return "YES";
				case RendererCapabilities.FormatExceedsCapabilities:
					return "NO_EXCEEDS_CAPABILITIES";
				case RendererCapabilities.FormatUnsupportedDrm:
					return "NO_UNSUPPORTED_DRM";
				case RendererCapabilities.FormatUnsupportedSubtype:
					return "NO_UNSUPPORTED_TYPE";
				case RendererCapabilities.FormatUnsupportedType:
					return "NO";
				default:
					return "?";
			}
		}
        #region OBSAFEN.Droid.IPlayerEventListener implementation

        public virtual void OnDownstreamFormatChanged(int p0, Format p1, int p2, Java.Lang.Object p3, long p4)
        {
            
        }

        public virtual void OnLoadCanceled(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10)
        {
            
        }

        public virtual void OnLoadCompleted(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8, long p9, long p10)
        {
            
        }

        public virtual void OnLoadError(DataSpec dataSpec, int dataType, int trackType, Format trackFormat, int trackSelectionReason, Java.Lang.Object trackSelectionData, long mediaStartTimeMs, long mediaEndTimeMs, long elapsedRealtmeMs, long loadDurationMs, long bytesLoaded, Java.IO.IOException error, bool wasCancelled)
        {
            Log("IAdaptiveMediaSourceEventListener.OnLoadError [{0}]error: {1}", trackFormat, ExportInternalError("loadError", error));
            // The IOException is wrapped with CreateForSource so subscribers get the same
            // ExoPlaybackException type that OnPlayerError delivers, here inside MELVOTRALoadException.
            OnPlaybackError(new MELVOTRALoadException(ExoPlaybackException.CreateForSource(error)));
        }

        public virtual void OnLoadStarted(DataSpec p0, int p1, int p2, Format p3, int p4, Java.Lang.Object p5, long p6, long p7, long p8)
        {
            
        }

        public virtual void OnUpstreamDiscarded(int p0, long p1, long p2)
        {
            
        }

        public virtual void OnLoadingChanged(bool isLoading)
        {
            
        }

        public virtual void OnPlaybackParametersChanged(PlaybackParameters playbackParams)
        {
            Log("IPlayerEventListener.OnPlaybackParametersChanged playbackParameters " +
                string.Format("[speed={0:F2}, pitch={1:F2}]",
                               playbackParams.Speed, playbackParams.Pitch));
        }

        /// <summary>
        /// Logs with the session time, then forwards the same exception unchanged to PlaybackError
        /// subscribers.
        /// </summary>
        public virtual void OnPlayerError(ExoPlaybackException e)
        {
			Log("IPlayerEventListener.OnPlayerError playerFailed [" + SessionTimeString() + "]" + e);
            OnPlaybackError(e);
        }

		public virtual void OnPlayerStateChanged(bool playWhenReady, int state)
		{
            Log("IPlayerEventListener.OnPlayerStateChanged state [" + SessionTimeString() + ", "
				+ playWhenReady + ", "
                       + StateString(state) + "]");
		}

		public virtual void OnPositionDiscontinuity(int reason)
		{
			Log("IPlayerEventListener.OnPositionDiscontinuity positionDiscontinuity [" + DiscontinuityReasonString(reason) + "]");
		}

		public virtual void OnRepeatModeChanged(int repeatMode)
		{
			Log("IPlayerEventListener.OnRepeatModeChanged repeatMode [" + RepeatModeString(repeatMode) + "]");
		}

		public virtual void OnSeekProcessed()
		{
			Log("IPlayerEventListener.OnSeekProcessed seekProcessed");
		}

		public virtual void OnShuffleModeEnabledChanged(bool shuffleModeEnabled)
		{
			Log("IPlayerEventListener.OnShuffleModeEnabled shuffleModeEnabled [" + shuffleModeEnabled + "]");
		}

		/// <summary>
		/// Skips all work, including string building, when logging is disabled or the timeline is
		/// null or empty.
		/// </summary>
		public virtual void OnTimelineChanged(Timeline timeline, Java.Lang.Object manifest, int p)
		{
			if (!MELVOTRA.LoggingEnabled
				|| timeline == null
			    || timeline.IsEmpty)
			{
				return;
            }

            int periodCount = timeline.PeriodCount;
            int windowCount = timeline.WindowCount;
            string msg = "sourceInfo [periodCount=" + periodCount + ", windowCount=" + windowCount;

			// With five periods this prints three period lines followed by "...".
			for (int i = 0; i < Math.Min(periodCount, MAX_TIMELINE_ITEM_LINES); i++)
			{
				// Recreates the scratch period if it was cleared, since GetPeriod needs an object
				// to fill.
				if (_period == null) {
					_period = new Timeline.Period();
				}

				timeline.GetPeriod(i, _period);

				if (_period != null) {
					msg += "\n  period [" + TimeString(_period.DurationMs) + "]";
				}
			}
            if (periodCount > MAX_TIMELINE_ITEM_LINES)
			{
                msg += "\n  ...";
			}
            for (int i = 0; i < Math.Min(windowCount, MAX_TIMELINE_ITEM_LINES); i++)
			{
                timeline.GetWindow(i, _window);
                // Each window line shows duration, then whether it is seekable and whether it is
                // dynamic.
                msg += "\n  window [" + TimeString(_window.DurationMs) + ", " + _window.IsSeekable + ", " + _window.IsDynamic + "]";
			}
            if (windowCount > MAX_TIMELINE_ITEM_LINES)
			{
                msg += "\n  ...";
			}

            msg += "\n]";
			Log(msg);
		}     

		/// <summary>
		/// The first argument is not read; track groups come from the selector's mapped track info,
		/// which is null before any selection has been made.
		/// </summary>
		public virtual void OnTracksChanged(TrackGroupArray ignored, TrackSelectionArray trackSelections)
		{
			MappingTrackSelector.MappedTrackInfo mappedTrackInfo = _trackSelector.CurrentMappedTrackInfo;
			if (mappedTrackInfo == null)
			{
				Log("Tracks []", new object[0]);
				return;
			}
			string msg = "Tracks [";
			// Log tracks associated to renderers.
			for (int rendererIndex = 0; rendererIndex < mappedTrackInfo.Length; rendererIndex++) {
				var trackGroup = mappedTrackInfo.GetTrackGroups(rendererIndex);
				// Selections are indexed by renderer, matching the outer loop, so the selection
				// for this renderer is compared with each of its groups.
				var trackSelection = trackSelections.Get(rendererIndex);
				if (trackGroup.Length > 0) {
					msg = msg + "\n  Renderer:" + rendererIndex + " [";
					for (int groupIndex = 0; groupIndex < trackGroup.Length; groupIndex++) 
					{
						var group = trackGroup.Get(groupIndex);
						// Adaptive support is queried with the flag false, so tracks the renderer
						// cannot handle are left out of that check.
						var adaptiveSupport = AdaptiveSupportString(group.Length, mappedTrackInfo.GetAdaptiveSupport(rendererIndex, groupIndex, false));
						msg += "\n    Group:" + groupIndex + ", adaptive_supported=" + adaptiveSupport + " [";
						for (int groupIndex2 = 0; groupIndex2 < group.Length; groupIndex2++) {
							var status = TrackStatusString(trackSelection, group, groupIndex2);
							var formatSupport = FormatSupportString(mappedTrackInfo.GetTrackFormatSupport(rendererIndex, groupIndex, groupIndex2));
							msg += "\n      " + status + " Track:" + groupIndex2 + ", " + Format.ToLogString(group.GetFormat(groupIndex2)) + ", supported=" + formatSupport;
						}
						msg += "\n    ]";
					}
					if (trackSelection != null) {
						// Prints metadata from the first selected format that has any, then stops,
						// so at most one Metadata block appears per renderer.
						for (int selIndex = 0; selIndex < trackSelection.Length(); ++selIndex) {
							var metadata = trackSelection.GetFormat(selIndex).Metadata;
							if (metadata != null) {
								msg += "\n    Metadata [";
								msg = msg + "\n " + ExportMetadata(metadata, "      ");
								msg += "\n    ]";
								break;
							}
						}
					}
					msg += "\n  ]";
				}
			}

            // Log tracks not associated with a renderer.
            var unassociatedGroup = mappedTrackInfo.UnassociatedTrackGroups;
			// Groups no renderer can play are listed separately; every track there is shown
			// unselected with support "NO" because no renderer was mapped to it.
			if (unassociatedGroup.Length > 0) {
				msg += "\n  Renderer:None [";
				for (int groupIndex = 0; groupIndex < unassociatedGroup.Length; groupIndex++) {
					msg += "\n    Group:" + groupIndex + " [";
					var group = unassociatedGroup.Get(groupIndex);
					for (int trackIndex = 0; trackIndex < group.Length; trackIndex++) {
						var status = TrackStatusString(false);
						var formatSupport = FormatSupportString(RendererCapabilities.FormatUnsupportedType);
						msg += "\n      " + status + " Track:" + trackIndex + ", " + Format.ToLogString(group.GetFormat(trackIndex)) + ", supported=" + formatSupport;
					}
					msg += "\n    ]";
				}
				msg += "\n  ]";
			}
			msg += "\n]";		
			Log(msg);
		}

		#endregion
		#region OBSAFEN.Droid.IMetadataOutput implementation

		/// <summary>
		/// Prints every recognised metadata entry indented by two spaces inside an "onMetadata ["
		/// block.
		/// </summary>
		public virtual void OnMetadata(Metadata metadata)
		{
			var msg = "onMetadata [";
			msg = msg + "\n" + ExportMetadata(metadata, "  ");
			msg += "\n]";
			Log(msg);
		}

		#endregion

        public virtual void OnDroppedFrames(int p0, long p1)
        {
            Log("IVideoRendererEventListener.OnDroppedFrames [" + SessionTimeString() + "] p0: " + p0 + " p1: " + p1);
        }

        public virtual void OnRenderedFirstFrame(Android.Views.Surface p0)
        {
            Log("IVideoRendererEventListener.OnRenderedFirstFrame [" + SessionTimeString() + "]");            
        }

        public virtual void OnVideoDecoderInitialized(string p0, long p1, long p2)
        {
            Log("IVideoRendererEventListener.OnVideoDecoderInitialised  [" + SessionTimeString() + "]");
        }

        public virtual void OnVideoDisabled(DecoderCounters p0)
        {
            Log("IVideoRendererEventListener.OnVideoDisabled videoDisabled [" + SessionTimeString() + "]");
        }

        public virtual void OnVideoEnabled(DecoderCounters p0)
        {
            Log("IVideoRendererEventListener.OnVideoEnabled videoEnabled [" + SessionTimeString() + "]");
        }

        public virtual void OnVideoInputFormatChanged(Format p0)
        {
            Log(string.Format("IVideoRendererEventListener.OnVideoInputFormatChanged [{0} format: {1}]", SessionTimeString(), p0));

            // A null format is still logged, but no bitrate event is raised for it.
            if (p0 != null)
            {
                // The format's bitrate is converted with FromBPS before subscribers see it.
                OnBitrateChanged(OBSAFEN.Core.MELVOTRABitrate.FromBPS(p0.Bitrate));
            }
        }

        public virtual void OnVideoSizeChanged(int p0, int p1, int p2, float p3)
        {
            Log(string.Format("IVideoRendererEventListener.OnVideoSizeChanged [{0}] p0:{1} p1:{2} p2:{3} p3:{4}", SessionTimeString(), p0, p1, p2, p3));
            // The four values are passed to the event args in the order they arrive.
            OnVideoSizeChanged(new VideoSizeChangedEventArgs(p0, p1, p2, p3));
        }
    }
}
