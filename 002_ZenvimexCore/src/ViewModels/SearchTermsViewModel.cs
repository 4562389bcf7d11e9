/*
 * An empty view model that adds no state or behaviour to PhxViewModel.
 */
using Phoenix.Core;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Core.ViewModels
{
    public class SearchTermsViewModel : PhxViewModel
    {
        public SearchTermsViewModel()
        {
        }
    }
}
