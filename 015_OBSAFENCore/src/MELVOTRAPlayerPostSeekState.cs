/*
 * Two post-seek states; PLAYING is zero, so default means playing.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRAPlayerPostSeekState
    {
        PLAYING,
        PAUSED
    }
}
