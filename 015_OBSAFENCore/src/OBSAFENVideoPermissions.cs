using System;

namespace OBSAFEN.Core
{
    /// <summary>
    /// Each member other than NONE (zero) is a separate bit, so permissions combine with bitwise OR and are tested with
    /// HasFlag.
    /// </summary>
    [Flags]
    public enum OBSAFENVideoPermissions
    {
        NONE = 0,
        AIRPLAY = 1 << 1,
        RECORD = 1 << 2,
        EXTERNAL_SCREEN = 1 << 3
    }
}
