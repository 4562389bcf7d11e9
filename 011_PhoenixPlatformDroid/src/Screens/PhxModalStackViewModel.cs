using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The view model of a modal stack: one activity over the current screen that holds the modal
    /// pages (sign in, prompts, offline) the app's setup hosts in it, the top page shown. The
    /// presenter adds each page it places in the stack and removes it when it closes; the stack
    /// goes with its last page. Closing the stack closes its pages, top first.
    /// </summary>
    public class PhxModalStackViewModel : PhxToolbarViewModel
    {
        private readonly object _pagesLock = new object();
        private readonly List<IMvxViewModel> _pages = new List<IMvxViewModel>();

        /// <summary>The view models of the pages, bottom first.</summary>
        public IReadOnlyList<IMvxViewModel> Pages
        {
            get
            {
                lock (_pagesLock)
                {
                    return _pages.ToList();
                }
            }
        }

        internal void AddPage(IMvxViewModel page)
        {
            lock (_pagesLock)
            {
                _pages.Remove(page);
                _pages.Add(page);
            }
        }

        /// <summary>True when <paramref name="page"/> was the last page.</summary>
        internal bool RemovePage(IMvxViewModel page)
        {
            lock (_pagesLock)
            {
                return _pages.Remove(page) && _pages.Count == 0;
            }
        }

        protected override async void CloseCommandExecute()
        {
            var pages = Pages;
            if (pages.Count == 0)
            {
                await CloseSelf();
                return;
            }

            foreach (var page in pages.Reverse())
            {
                await NavigationService.Close(page);
            }
        }
    }

    /// <summary>
    /// A modal deck: a modal stack shown as a window over the current screen (the tablet's
    /// synopsis and settings pages).
    /// </summary>
    public class PhxModalDeckViewModel : PhxModalStackViewModel
    {
    }
}
