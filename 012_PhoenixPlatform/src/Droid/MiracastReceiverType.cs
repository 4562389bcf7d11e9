/*
 * Tells an HDMI receiver apart from a Miracast receiver.
 */
namespace Phoenix.Platform.Droid
{
    public enum MiracastReceiverType
    {
        HDMI,
        MIRACAST
    }
}
