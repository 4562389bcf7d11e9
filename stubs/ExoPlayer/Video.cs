// Stand-in for ExoPlayer 2's video renderer events (Com.Google.Android.Exoplayer2.Video) and decoder
// counters (Com.Google.Android.Exoplayer2.Decoder): what the player tells its video debug listener.
using System;
using Android.Runtime;

namespace Com.Google.Android.Exoplayer2.Video
{
    /// <summary>
    /// Hears of the video renderer: the format it was given (when a video track is selected) and its
    /// first frame on the video surface (when the player gets ready with a video view set).
    /// </summary>
    public partial interface IVideoRendererEventListener : IJavaObject
    {
        void OnVideoInputFormatChanged(Format format);

        void OnRenderedFirstFrame(global::Android.Views.Surface surface);
    }

    public partial class VideoSizeChangedEventArgs : EventArgs
    {
        public VideoSizeChangedEventArgs(int width, int height, int unappliedRotationDegrees, float pixelWidthHeightRatio)
        {
            Width = width;
            Height = height;
            UnappliedRotationDegrees = unappliedRotationDegrees;
            PixelWidthHeightRatio = pixelWidthHeightRatio;
        }

        public int Width { get; }

        public int Height { get; }

        public int UnappliedRotationDegrees { get; }

        public float PixelWidthHeightRatio { get; }
    }
}

namespace Com.Google.Android.Exoplayer2.Decoder
{
    /// <summary>
    /// What a decoder did; the stand-in decodes nothing.
    /// </summary>
    public sealed partial class DecoderCounters : Java.Lang.Object
    {
    }
}
