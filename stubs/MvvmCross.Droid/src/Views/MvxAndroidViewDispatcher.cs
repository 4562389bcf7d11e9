// Stand-in for MvvmCross 5 (MvvmCross.Droid.Views): the main-thread dispatcher over the app's main
// looper, and the view dispatcher that hands view model requests and hints to the presenter there.
using System;
using Android.OS;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Views
{
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        private readonly Handler _handler = new Handler(Looper.MainLooper);

        /// <summary>On the main thread the action runs at once; from another thread it is posted to the main queue.</summary>
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                Run(action, maskExceptions);
            }
            else
            {
                _handler.Post(() => Run(action, maskExceptions));
            }

            return true;
        }

        private static void Run(Action action, bool maskExceptions)
        {
            if (!maskExceptions)
            {
                action();
                return;
            }

            try
            {
                action();
            }
            catch (Exception ex)
            {
                MvxTrace.Error("Exception masked on the main thread: {0}", ex);
            }
        }
    }

    public class MvxAndroidViewDispatcher : MvxAndroidMainThreadDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxAndroidViewPresenter _presenter;

        public MvxAndroidViewDispatcher(IMvxAndroidViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            return RequestMainThreadAction(() => _presenter.Show(request));
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            return RequestMainThreadAction(() => _presenter.ChangePresentation(hint));
        }
    }
}
