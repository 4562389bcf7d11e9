// Stand-in for ExoPlayer 2's track selection (Com.Google.Android.Exoplayer2.Trackselection): the
// selector maps the tracks of the loaded media to the player's renderers and picks what plays. The
// stand-in has one renderer, the video one, which handles every format.
using Android.Runtime;
using Com.Google.Android.Exoplayer2.Source;

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    /// <summary>
    /// The tracks of one group that a renderer plays.
    /// </summary>
    public partial interface ITrackSelection : IJavaObject
    {
        TrackGroup TrackGroup { get; }

        int Length();

        Format GetFormat(int index);

        /// <summary>
        /// Where the group's track is in the selection, or C.IndexUnset.
        /// </summary>
        int IndexOf(int indexInTrackGroup);
    }

    /// <summary>
    /// One track of a group.
    /// </summary>
    internal sealed class FixedTrackSelection : Java.Lang.Object, ITrackSelection
    {
        readonly int _track;

        public FixedTrackSelection(TrackGroup group, int track)
        {
            TrackGroup = group;
            _track = track;
        }

        public TrackGroup TrackGroup { get; }

        public int Length()
        {
            return 1;
        }

        public Format GetFormat(int index)
        {
            return TrackGroup.GetFormat(_track);
        }

        public int IndexOf(int indexInTrackGroup)
        {
            return indexInTrackGroup == _track ? 0 : C.IndexUnset;
        }
    }

    /// <summary>
    /// The selection of each renderer (null where a renderer plays nothing).
    /// </summary>
    public sealed partial class TrackSelectionArray : Java.Lang.Object
    {
        readonly ITrackSelection[] _selections;

        public TrackSelectionArray(params ITrackSelection[] trackSelections)
        {
            _selections = trackSelections;
        }

        public ITrackSelection Get(int index)
        {
            return _selections[index];
        }
    }

    public abstract partial class MappingTrackSelector : Java.Lang.Object
    {
        /// <summary>
        /// How the tracks of the current media map to the renderers; null until media is loaded.
        /// </summary>
        public MappedTrackInfo CurrentMappedTrackInfo { get; private set; }

        /// <summary>
        /// Maps every group to the video renderer and selects, in the first group, the track of the
        /// highest bitrate.
        /// </summary>
        internal TrackSelectionArray SelectTracks(TrackGroupArray groups, bool adaptive)
        {
            CurrentMappedTrackInfo = new MappedTrackInfo(groups, adaptive);
            if (groups.Length == 0)
            {
                return new TrackSelectionArray(new ITrackSelection[1]);
            }

            var group = groups.Get(0);
            var best = 0;
            for (int i = 1; i < group.Length; i++)
            {
                if (group.GetFormat(i).Bitrate > group.GetFormat(best).Bitrate)
                {
                    best = i;
                }
            }

            return new TrackSelectionArray(new FixedTrackSelection(group, best));
        }

        public sealed partial class MappedTrackInfo : Java.Lang.Object
        {
            readonly TrackGroupArray _groups;
            readonly bool _adaptive;

            internal MappedTrackInfo(TrackGroupArray groups, bool adaptive)
            {
                _groups = groups;
                _adaptive = adaptive;
            }

            /// <summary>
            /// The number of renderers.
            /// </summary>
            public int Length
            {
                get { return 1; }
            }

            public TrackGroupArray UnassociatedTrackGroups
            {
                get { return new TrackGroupArray(); }
            }

            public TrackGroupArray GetTrackGroups(int rendererIndex)
            {
                return _groups;
            }

            public int GetAdaptiveSupport(int rendererIndex, int groupIndex, bool includeCapabilitiesExceededTracks)
            {
                return _adaptive ? RendererCapabilities.AdaptiveSeamless : RendererCapabilities.AdaptiveNotSupported;
            }

            public int GetTrackFormatSupport(int rendererIndex, int groupIndex, int trackIndex)
            {
                return RendererCapabilities.FormatHandled;
            }
        }
    }

    public sealed partial class DefaultTrackSelector : MappingTrackSelector
    {
    }
}
