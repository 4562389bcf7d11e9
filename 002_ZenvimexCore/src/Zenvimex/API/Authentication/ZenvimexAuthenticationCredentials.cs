using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// What a sign-in or renewal is made with: the username with either the password (sign-in) or
    /// the login token (renewal), and the device to replace when the device limit was reached.
    /// </summary>
    public class ZenvimexAuthenticationCredentials : IZenvimexAuthenticationCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string LoginToken { get; set; }
        public IDeviceInfo DeviceToKickOff { get; set; }
    }
}
