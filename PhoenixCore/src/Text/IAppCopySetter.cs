using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Fetches a screen's copy by id from the app copy. A screen registers the ids it needs, then
    /// ApplyAsync (or RefreshCopyAsync followed by GetCopy) delivers them. Resolved anew for each
    /// user, so its registrations are its own.
    /// </summary>
    public partial interface IAppCopySetter
    {
        /// <summary>
        /// Registers a screen copy id. The parameters, if any, fill the copy's {0}, {1}, ...
        /// placeholders. Registering an id again replaces its parameters.
        /// </summary>
        void RegisterCopy(string id, params object[] copyParams);

        /// <summary>
        /// Registers an error text id (an error code, or the code's title or prompt id).
        /// </summary>
        void RegisterErrorCopy(string id);

        /// <summary>
        /// Looks up every registered id in the current app copy.
        /// </summary>
        Task RefreshCopyAsync();

        /// <summary>
        /// The text for the id: the refreshed one if the id is registered, otherwise straight
        /// from the app copy. IdFailure is set when the copy has no such id.
        /// </summary>
        IFormattedText GetCopy(string id);

        /// <summary>
        /// The text for the id with its placeholders filled from the parameters.
        /// </summary>
        IFormattedText GetCopy(string id, params object[] copyParams);

        /// <summary>
        /// Refreshes, then calls apply once with the registered texts, in the order they were
        /// registered (screen copy first, then error texts).
        /// </summary>
        Task ApplyAsync(Action<List<IFormattedText>> apply);
    }
}
