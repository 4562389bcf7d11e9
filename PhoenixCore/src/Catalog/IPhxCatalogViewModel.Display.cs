using System.Windows.Input;

namespace Phoenix.Core.Carousels
{
    public partial interface IPhxCatalogViewModel
    {
        /// <summary>
        /// Takes the row's report of the tiles it shows (<see cref="PhxCatalogDisplayCommandArgs"/>);
        /// none where a row does not follow what it shows.
        /// </summary>
        ICommand DisplayCommand => null;
    }
}
