/*
 * Four cuepoint states; INACTIVE is zero, so an unset state reads inactive.
 */
namespace OBSAFEN.Core
{
    public enum OBSAFENCuepointState
    {
        INACTIVE,
        STARTING,
        CURRENT,
        ENDING
    }
}
