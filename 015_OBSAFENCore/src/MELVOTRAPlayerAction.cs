/*
 * Three player actions; an unset value is SEEK_TO_POSITION, the zero member.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRAPlayerAction
    {
        SEEK_TO_POSITION,
        CHANGE_PLAY_RATE_FRAME_BY_FRAME,
        PAUSE
    }
}
