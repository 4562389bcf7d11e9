using System;
using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Supplies the raw object (a canvas, a content group ...) that a catalog converts into view
    /// models.
    /// </summary>
    public partial interface IPhxObjectDataSource<T>
    {
        /// <summary>
        /// Whether <see cref="Fetch"/> can answer at once; otherwise <see cref="FetchAsync"/> is
        /// used.
        /// </summary>
        bool Synchronous { get; }

        /// <summary>
        /// Whether the data changes while it is shown; such sources raise
        /// <see cref="DataSourceChanged"/>.
        /// </summary>
        bool Dynamic { get; }

        /// <summary>
        /// Raised with the changed data and the index of the changed element.
        /// </summary>
        event Action<T, int> DataSourceChanged;

        T Fetch();

        Task<T> FetchAsync();

        /// <summary>
        /// Ends the source: pending fetches are cancelled and subscriptions released.
        /// </summary>
        void Finish();
    }
}
