using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The user's recent searches, newest first, kept between runs.
    /// </summary>
    public partial interface IRecentSearchSettings<T> : ISettings
    {
        IList<T> GetRecentSearches();

        /// <summary>
        /// Puts the term first, moving it there if it was already in the list.
        /// </summary>
        void AddRecentSearch(T term);

        void ClearRecentSearches();
    }
}
