// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): the view model locator contract.
using System;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModelLocator
    {
        /// <summary>Constructs a view model of <paramref name="viewModelType"/> and runs its life cycle.</summary>
        IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState);
    }
}
