/*
 * Three metadata kinds; None is zero, so an unset value means none.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRAStreamMetadata
    {
        None,
        ExternalDisplay,
        TextOverlay
    }
}
