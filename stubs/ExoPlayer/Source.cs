// Stand-in for ExoPlayer 2's media sources (Com.Google.Android.Exoplayer2.Source and its Hls, Dash,
// Smoothstreaming and Extractor parts): a source is the URI of a stream and the data source it is
// loaded with; loading it opens that URI (no network: see DefaultDataSource) and tells the source's
// listener of the load on the event handler's queue. Track groups and their arrays are here too.
using Android.OS;
using Android.Runtime;
using Com.Google.Android.Exoplayer2.Upstream;

namespace Com.Google.Android.Exoplayer2.Source
{
    public partial interface IMediaSource : IJavaObject
    {
    }

    /// <summary>
    /// What an adaptive (HLS, DASH, Smooth Streaming) source tells of its loads.
    /// </summary>
    public partial interface IAdaptiveMediaSourceEventListener : IJavaObject
    {
        void OnLoadStarted(DataSpec dataSpec, int dataType, int trackType, Format trackFormat, int trackSelectionReason,
            Java.Lang.Object trackSelectionData, long mediaStartTimeMs, long mediaEndTimeMs, long elapsedRealtimeMs);

        void OnLoadCompleted(DataSpec dataSpec, int dataType, int trackType, Format trackFormat, int trackSelectionReason,
            Java.Lang.Object trackSelectionData, long mediaStartTimeMs, long mediaEndTimeMs, long elapsedRealtimeMs,
            long loadDurationMs, long bytesLoaded);

        void OnLoadError(DataSpec dataSpec, int dataType, int trackType, Format trackFormat, int trackSelectionReason,
            Java.Lang.Object trackSelectionData, long mediaStartTimeMs, long mediaEndTimeMs, long elapsedRealtimeMs,
            long loadDurationMs, long bytesLoaded, Java.IO.IOException error, bool wasCanceled);
    }

    /// <summary>
    /// Stand-in only: what every source of the stand-in shares. Uri is the stream it plays.
    /// </summary>
    public abstract partial class BaseMediaSource : Java.Lang.Object, IMediaSource
    {
        readonly IDataSourceFactory _dataSourceFactory;
        readonly Handler _eventHandler;
        readonly IAdaptiveMediaSourceEventListener _eventListener;
        long _loadStartMs;

        internal BaseMediaSource(global::Android.Net.Uri uri, IDataSourceFactory dataSourceFactory, Handler eventHandler,
            IAdaptiveMediaSourceEventListener eventListener)
        {
            Uri = uri;
            _dataSourceFactory = dataSourceFactory;
            _eventHandler = eventHandler;
            _eventListener = eventListener;
        }

        public global::Android.Net.Uri Uri { get; }

        /// <summary>
        /// The container of the stream's tracks (a manifest type for adaptive streams).
        /// </summary>
        internal abstract string ContainerMimeType { get; }

        /// <summary>
        /// Whether the stream has renditions to switch between (an adaptive stream) or a single
        /// track (a file).
        /// </summary>
        internal virtual bool IsAdaptive
        {
            get { return true; }
        }

        internal virtual int DataType
        {
            get { return C.DataTypeManifest; }
        }

        internal void LoadStarted()
        {
            _loadStartMs = SystemClock.ElapsedRealtime();
            var dataSpec = new DataSpec(Uri);
            Tell(l => l.OnLoadStarted(dataSpec, DataType, C.TrackTypeUnknown, null, C.SelectionReasonUnknown, null,
                C.TimeUnset, C.TimeUnset, _loadStartMs));
        }

        /// <summary>
        /// Opens the stream; gives the error when it can't be opened.
        /// </summary>
        internal Java.IO.IOException Load()
        {
            var dataSpec = new DataSpec(Uri);
            var dataSource = _dataSourceFactory.CreateDataSource();
            var now = SystemClock.ElapsedRealtime();
            try
            {
                dataSource.Open(dataSpec);
            }
            catch (Java.IO.IOException e)
            {
                LoadFailed(dataSpec, now, e);
                return e;
            }
            finally
            {
                dataSource.Close();
            }

            Tell(l => l.OnLoadCompleted(dataSpec, DataType, C.TrackTypeUnknown, null, C.SelectionReasonUnknown, null,
                C.TimeUnset, C.TimeUnset, now, now - _loadStartMs, 0));
            return null;
        }

        internal virtual void LoadFailed(DataSpec dataSpec, long now, Java.IO.IOException error)
        {
            Tell(l => l.OnLoadError(dataSpec, DataType, C.TrackTypeUnknown, null, C.SelectionReasonUnknown, null,
                C.TimeUnset, C.TimeUnset, now, now - _loadStartMs, 0, error, false));
        }

        void Tell(System.Action<IAdaptiveMediaSourceEventListener> call)
        {
            var listener = _eventListener;
            if (listener != null && _eventHandler != null)
            {
                _eventHandler.Post(() => call(listener));
            }
        }
    }

    public sealed partial class TrackGroup : Java.Lang.Object
    {
        readonly Format[] _formats;

        public TrackGroup(params Format[] formats)
        {
            _formats = formats;
        }

        public int Length
        {
            get { return _formats.Length; }
        }

        public Format GetFormat(int index)
        {
            return _formats[index];
        }
    }

    public sealed partial class TrackGroupArray : Java.Lang.Object
    {
        readonly TrackGroup[] _groups;

        public TrackGroupArray(params TrackGroup[] trackGroups)
        {
            _groups = trackGroups;
        }

        public int Length
        {
            get { return _groups.Length; }
        }

        public TrackGroup Get(int index)
        {
            return _groups[index];
        }
    }

    /// <summary>
    /// A single file (e.g. MP4) played as is.
    /// </summary>
    public sealed partial class ExtractorMediaSource : BaseMediaSource
    {
        readonly IEventListener _listener;
        readonly Handler _handler;

        public ExtractorMediaSource(global::Android.Net.Uri uri, IDataSourceFactory dataSourceFactory,
            Extractor.IExtractorsFactory extractorsFactory, Handler eventHandler, IEventListener eventListener)
            : base(uri, dataSourceFactory, null, null)
        {
            _handler = eventHandler;
            _listener = eventListener;
        }

        internal override string ContainerMimeType
        {
            get { return null; }
        }

        internal override bool IsAdaptive
        {
            get { return false; }
        }

        internal override int DataType
        {
            get { return C.DataTypeMedia; }
        }

        internal override void LoadFailed(DataSpec dataSpec, long now, Java.IO.IOException error)
        {
            var listener = _listener;
            if (listener != null && _handler != null)
            {
                _handler.Post(() => listener.OnLoadError(error));
            }
        }

        public partial interface IEventListener : IJavaObject
        {
            void OnLoadError(Java.IO.IOException error);
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Extractor
{
    public partial interface IExtractorsFactory : IJavaObject
    {
    }

    /// <summary>
    /// The extractors of every container format; the stand-in extracts nothing.
    /// </summary>
    public sealed partial class DefaultExtractorsFactory : Java.Lang.Object, IExtractorsFactory
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Hls
{
    public sealed partial class HlsMediaSource : BaseMediaSource
    {
        public HlsMediaSource(global::Android.Net.Uri manifestUri, IDataSourceFactory dataSourceFactory, Handler eventHandler,
            IAdaptiveMediaSourceEventListener eventListener)
            : base(manifestUri, dataSourceFactory, eventHandler, eventListener)
        {
        }

        internal override string ContainerMimeType
        {
            get { return "application/x-mpegURL"; }
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Dash
{
    public partial interface IDashChunkSourceFactory : IJavaObject
    {
    }

    public static partial class DefaultDashChunkSource
    {
        /// <summary>
        /// Loads a DASH stream's segments with the data source factory; the stand-in's loads stop at
        /// the manifest.
        /// </summary>
        public sealed partial class Factory : Java.Lang.Object, IDashChunkSourceFactory
        {
            public Factory(IDataSourceFactory dataSourceFactory)
            {
            }
        }
    }

    public sealed partial class DashMediaSource : BaseMediaSource
    {
        public DashMediaSource(global::Android.Net.Uri manifestUri, IDataSourceFactory manifestDataSourceFactory,
            IDashChunkSourceFactory chunkSourceFactory, Handler eventHandler, IAdaptiveMediaSourceEventListener eventListener)
            : base(manifestUri, manifestDataSourceFactory, eventHandler, eventListener)
        {
        }

        internal override string ContainerMimeType
        {
            get { return "application/dash+xml"; }
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Smoothstreaming
{
    public partial interface ISsChunkSourceFactory : IJavaObject
    {
    }

    public static partial class DefaultSsChunkSource
    {
        /// <summary>
        /// Loads a Smooth Streaming stream's fragments with the data source factory; the stand-in's
        /// loads stop at the manifest.
        /// </summary>
        public sealed partial class Factory : Java.Lang.Object, ISsChunkSourceFactory
        {
            public Factory(IDataSourceFactory dataSourceFactory)
            {
            }
        }
    }

    public sealed partial class SsMediaSource : BaseMediaSource
    {
        public SsMediaSource(global::Android.Net.Uri manifestUri, IDataSourceFactory manifestDataSourceFactory,
            ISsChunkSourceFactory chunkSourceFactory, Handler eventHandler, IAdaptiveMediaSourceEventListener eventListener)
            : base(manifestUri, manifestDataSourceFactory, eventHandler, eventListener)
        {
        }

        internal override string ContainerMimeType
        {
            get { return "application/vnd.ms-sstr+xml"; }
        }
    }
}
