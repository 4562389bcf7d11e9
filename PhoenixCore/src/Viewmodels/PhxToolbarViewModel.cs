using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace Phoenix.Core
{
    /// <summary>
    /// A screen with a toolbar: its <see cref="ToolBarMenuItems"/>, an in-screen back history
    /// (<see cref="HandleBack"/>).
    /// </summary>
    public partial class PhxToolbarViewModel : PhxViewModel
    {
        private List<MenuItem> _toolBarMenuItems;

        public virtual List<MenuItem> ToolBarMenuItems
        {
            get { return _toolBarMenuItems; }
            set { SetProperty(ref _toolBarMenuItems, value); }
        }

        /// <summary>The screen's place for analytics and navigation: its route path by default.</summary>
        public virtual string Context
        {
            get { return NavigationRequest?.Path ?? NavigationRequest?.Name; }
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// Goes back inside the screen; true when it did, false when there is nothing to go back to
        /// and the screen itself should close.
        /// </summary>
        public virtual Task<bool> HandleBack()
        {
            return Task.FromResult(false);
        }

        protected override async void BackCommandExecute()
        {
            bool handled;
            try
            {
                handled = await HandleBack();
            }
            catch (System.Exception ex)
            {
                MvvmCross.Platform.Platform.MvxTrace.Error("HandleBack of {0} failed: {1}", GetType().FullName, ex);
                handled = false;
            }

            if (!handled)
            {
                base.BackCommandExecute();
            }
        }
    }
}
