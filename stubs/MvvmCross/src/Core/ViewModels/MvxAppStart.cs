// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): MvxAppStart<TViewModel>, which shows the first
// view model through the view dispatcher.
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    public class MvxAppStart<TViewModel> : IMvxAppStart
        where TViewModel : IMvxViewModel
    {
        /// <summary>
        /// Asks the registered <see cref="IMvxViewDispatcher"/> to show a <typeparamref name="TViewModel"/>;
        /// the public properties of <paramref name="hint"/> (or its entries, for a bundle or a
        /// dictionary) become the view model's parameters.
        /// </summary>
        public virtual void Start(object hint = null)
        {
            var parameters = new MvxBundle();
            if (hint is IMvxBundle hintBundle)
            {
                parameters.Write(hintBundle.Data);
            }
            else if (hint != null)
            {
                parameters.Write(hint);
            }

            var request = new MvxViewModelRequest(typeof(TViewModel), parameters, null, MvxRequestedBy.Unknown);
            if (!Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request))
            {
                MvxTrace.Error("The view dispatcher did not show the start view model {0}", typeof(TViewModel).FullName);
            }
        }
    }
}
