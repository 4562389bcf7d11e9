using OBSAFEN.Core;

namespace OBSAFEN.Droid
{
    /// <summary>
    /// The media security of an Android device, which the Android setups register.
    /// </summary>
    public class MELVOTRADroidMediaSecurityService : IXSUMediaSecurityService
    {
    }
}
