/*
 * Two zoom levels; Fill has value zero and is the default.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRAPlayerZoomLevel
    {
        Fill,
        AspectFit
    }
}
