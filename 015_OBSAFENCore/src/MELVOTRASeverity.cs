/*
 * Severity levels ascend INFO, WARNING, ERROR, so numeric comparison follows severity.
 */
namespace OBSAFEN.Core
{
    public enum MELVOTRASeverity
    {
        INFO,
        WARNING,
        ERROR
    }
}
