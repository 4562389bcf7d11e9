using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core.Carousels
{
    public partial class PhxCatalogListViewModel<T>
    {
        private MvxCommand<PhxCatalogDisplayCommandArgs> _displayCommand;

        /// <summary>
        /// The page's list reports the rows it shows: a row left out of a Reset shows none of its
        /// tiles any more (the rows that are shown report their own tiles).
        /// </summary>
        public ICommand DisplayCommand
        {
            get { return _displayCommand ?? (_displayCommand = new MvxCommand<PhxCatalogDisplayCommandArgs>(ExecuteDisplayCommand, args => args != null)); }
        }

        private void ExecuteDisplayCommand(PhxCatalogDisplayCommandArgs args)
        {
            var rows = Items.ToList();
            var none = new PhxCatalogDisplayCommandArgs(PhxCatalogDisplayType.Reset, new List<PhxCatalogDisplayAttributes>());
            for (var index = 0; index < rows.Count; index++)
            {
                if (!args.DisplayAttributes.Any(x => x.Index == index))
                {
                    rows[index].DisplayCommand?.Execute(none);
                }
            }
        }
    }
}
