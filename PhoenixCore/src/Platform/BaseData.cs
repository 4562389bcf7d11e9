using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// Base of the data objects that views bind to directly: setting a property through
    /// SetProperty raises PropertyChanged.
    /// </summary>
    public abstract partial class BaseData : MvxNotifyPropertyChanged
    {
    }
}
