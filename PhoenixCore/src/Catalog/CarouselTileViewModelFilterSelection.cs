/*
 * Supplies two shared filter selections whose answer ignores the filter asked about. AllOn reports
 * every filter as selected, and AllOff reports none.
 */
namespace Phoenix.Core
{
    /// <summary>
    /// A filter selection that switches every filter on (<see cref="AllOn"/>) or off
    /// (<see cref="AllOff"/>).
    /// </summary>
    public partial class CarouselTileViewModelFilterSelection : ICarouselTileViewModelFilterSelection
    {
        public static readonly CarouselTileViewModelFilterSelection AllOn = new CarouselTileViewModelFilterSelection(true);

        public static readonly CarouselTileViewModelFilterSelection AllOff = new CarouselTileViewModelFilterSelection(false);

        private readonly bool _selected;

        /// <summary>
        /// The constructor is private, so AllOn and AllOff are the only instances and can be
        /// compared by reference.
        /// </summary>
        private CarouselTileViewModelFilterSelection(bool selected)
        {
            _selected = selected;
        }

        public bool IsSelected(ICarouselTileViewModelFilter filter)
        {
            return _selected;
        }

        public override string ToString()
        {
            // Returns the name of the matching static field, so logs show "AllOn" or "AllOff".
            return _selected ? nameof(AllOn) : nameof(AllOff);
        }
    }
}
