using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Turns a raw object (a canvas, a content group) into the list of view models shown for it.
    /// </summary>
    public partial interface IPhxObjectListConverter<T1, T2>
    {
        IEnumerable<T2> Convert(T1 raw);

        Task<IEnumerable<T2>> ConvertAsync(T1 raw);

        /// <summary>
        /// The view model for the element at <paramref name="position"/> of
        /// <paramref name="raw"/>.
        /// </summary>
        T2 ConvertItem(T1 raw, int position);

        Task<T2> ConvertItemAsync(T1 raw, int position);

        /// <summary>
        /// Ends the converter: work it started for its view models (image lookups ...) is
        /// cancelled.
        /// </summary>
        void Finish();
    }
}
