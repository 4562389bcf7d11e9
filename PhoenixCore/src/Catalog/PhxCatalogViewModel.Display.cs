using System.Linq;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogViewModel<T1, T2>
    {
        private MvxCommand<PhxCatalogDisplayCommandArgs> _displayCommand;

        /// <summary>
        /// The row's list reports the tiles it shows: each tile gets its place and whether it is
        /// fully shown and still scrolling; a tile left out of a Reset is no longer shown.
        /// </summary>
        public ICommand DisplayCommand
        {
            get { return _displayCommand ?? (_displayCommand = new MvxCommand<PhxCatalogDisplayCommandArgs>(ExecuteDisplayCommand, args => args != null)); }
        }

        protected virtual void ExecuteDisplayCommand(PhxCatalogDisplayCommandArgs args)
        {
            var items = Items.ToList();
            for (var index = 0; index < items.Count; index++)
            {
                var tile = items[index] as PhxCatalogItemViewModel;
                if (tile != null)
                {
                    tile.DisplayAttributes = args.DisplayAttributes.FirstOrDefault(x => x.Index == index);
                }
            }
        }
    }
}
