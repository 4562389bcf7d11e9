using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.API.Authentication
{
    public partial interface IZenvimexAuthenticationSession
    {
        /// <summary>
        /// Signs in with the selected provider. For the partner web sign-in, username and password
        /// are the partner user name and the token the partner page returned. The receipt fails
        /// with the server's error code when sign-in is refused.
        /// </summary>
        Task<IFlowReceipt> Login(string username, string password);
    }
}
