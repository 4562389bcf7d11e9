using System;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The persisted state of the last sign-in.
    /// </summary>
    public partial interface ILoginSettings
    {
        /// <summary>
        /// Reads the settings back from storage.
        /// </summary>
        Task ReloadAsync();

        /// <summary>
        /// Writes the settings to storage.
        /// </summary>
        Task PersistAsync();

        /// <summary>
        /// Whether the stored state says the user was signed in when the app last ran.
        /// </summary>
        bool WasLoggedIn { get; set; }

        bool IsLoggedIn { get; set; }

        string PinHash { get; set; }

        /// <summary>
        /// When the PIN may be tried again after a lockout.
        /// </summary>
        DateTime PinCheckAvailable { get; set; }

        string LoginToken { get; set; }

        /// <summary>
        /// The username as the user typed it.
        /// </summary>
        string EnteredUsername { get; set; }

        string Username { get; set; }

        string AccountId { get; set; }
    }
}
