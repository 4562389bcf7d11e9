namespace OBSAFEN.Core
{
    /// <summary>
    /// The device's media security (content protection) as the players see it; each platform
    /// registers its own. Nothing in the program asks it anything yet.
    /// </summary>
    public interface IXSUMediaSecurityService
    {
    }
}
