
/*
 * The stream formats and delivery kinds a stream can be tagged with.
 */
namespace Zenvimex.Core
{
    public enum StreamType
	{
		HLS,
        IIS,
        PASSTHROUGH,
        ENVELOPE,
        SMOOTHSTREAMING
	}
}
