using System;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The stored sign-in that the authentication session restores at start and writes back on
    /// sign-in, sign-out and PIN changes.
    /// </summary>
    public partial interface ILoginSettings
    {
        bool IsLoggedIn { get; set; }
        string LoginToken { get; set; }
        string Username { get; set; }
        string EnteredUsername { get; set; }
        /// <summary>Hash of the parental PIN, for checking it while the headend cannot be reached.</summary>
        string PinHash { get; set; }
        /// <summary>When PIN entry opens again after a lockout (UTC).</summary>
        DateTime PinCheckAvailable { get; set; }

        Task PersistAsync();
    }
}
