using System.Threading.Tasks;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// A sign-in provider of the headend: signs in, renews and ends sessions, removes devices and
    /// runs the account's parental PIN calls. Identifier tells the providers apart.
    /// </summary>
    public partial interface IZenvimexAuthenticationProvider : IAuthenticationProvider
    {
        new AuthenticationProviderID Identifier { get; }

        Task<IAuthenticationResult> Login(IAuthenticationCredentials credentials, IZenvimexAuthenticationProvider provider);

        Task<IAuthenticationResult> RenewLogin(IAuthenticationCredentials credentials, bool forceMessages = false);

        Task<IAuthenticationResult> Logout(string loginToken);

        Task<IResult> DeviceKickoff(string loginToken, string deviceId);

        Task<IParentalResult> SetParentalPin(string pin, string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> SetParentalLevel(string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> ServerVerifyPin(string pin, string loginToken, ClassificationCategory parentalLevel);

        Task<IParentalResult> ResetParentalPin(string loginToken);
    }
}
