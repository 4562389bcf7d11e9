/*
 * Four parameter keys; BoolEnabled has value zero and is the default.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRAStreamMetadataParam
    {
        BoolEnabled,
        StringExternalDisplayName,
        BoolExternalDisplayIsAirplay,
        StringListConnectedTargets
    }
}
