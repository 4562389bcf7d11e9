/*
 * Tells volume slider messages apart from noisy-audio messages.
 */
namespace Phoenix.Platform.Droid
{
    public enum VolumeMessageType
    {
        VOLUME_SLIDER,
        NOISY_AUDIO
    }
}
