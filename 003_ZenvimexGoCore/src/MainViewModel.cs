/*
 * Runs app start-up for the main screen. Start hands off to a background task that runs the setup
 * flow, retrying while the receipt allows it, and does nothing further if setup fails. On success
 * it reads Chromecast copy from the setup bundle and loads the menu view model, subscribing to its
 * menu lists. It then opens a queued deep link or the home route, and shows an error prompt when
 * the receipt carries an error code. Menu list changes are passed on through the MenuUpdated
 * event, and toolbar items are read from the loaded menu view model.
 */
using System;
using Phoenix.Core;
using Zenvimex.Core;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Zenvimex.Go.Core
{
    public class MainViewModel : BaseSearchViewModel, IPhxMainViewModel
    {
        #region private

        /// <summary>
        /// Created against the first loaded MenuViewModel and kept as a field so the subscriptions
        /// made in SetupChildViewModels stay attached.
        /// </summary>
        MvxPropertyChangedListener _propertyListener;

        readonly Zenvimex.Core.IZenvimexAPIService _zenvimexAPI;

        #endregion

        #region Initialisation

        public MainViewModel(IZenvimexAPIService zenvimexAPI, IFlowFactory flowFactory)
        {
            _flowFactory = flowFactory;
            _zenvimexAPI = zenvimexAPI;
        }

        #endregion


        #region IviewModelsStart

        /// <summary>
        /// Called only from AppStart after setup succeeds. The menu view model is loaded through
        /// the MvvmCross loader rather than constructed, and its setter raises a change so views
        /// can bind to it.
        /// </summary>
        void SetupChildViewModels()
        {
            OnDelayedStart();
            MenuViewModel = (MenuViewModel)Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(MenuViewModel), null, null), null);

            if (_propertyListener == null)
            {
                _propertyListener = new MvxPropertyChangedListener(MenuViewModel);
            }

            // Each of the four menu lists re-fires MenuUpdated when it changes, so subscribers
            // rebuild menus from whichever list moved.
            _propertyListener.Listen(() => MenuViewModel.MainMenuItems, () =>
            {
                MenuUpdated();
            });

            _propertyListener.Listen(() => MenuViewModel.AnchoredMainMenuItems, () =>
            {
                MenuUpdated();
            });

            _propertyListener.Listen(() => MenuViewModel.OverflowMenuItems, () =>
            {
                MenuUpdated();
            });

            _propertyListener.Listen(() => MenuViewModel.AnchoredOverflowMenuItems, () =>
            {
                MenuUpdated();
            });

            // Toolbar changes also need their own property change, because the ToolBarMenuItems
            // getter below reads through to the menu view model.
            _propertyListener.Listen(() => MenuViewModel.ToolBarMenuItems, OnToolbarMenuItemsUpdated);
        }

        void OnToolbarMenuItemsUpdated()
        {
            MenuUpdated();
            RaisePropertyChanged(() => ToolBarMenuItems);
        }

        #endregion

        #region

        /// <summary>
        /// Starts with an empty delegate, so raising the event with no subscribers does not throw.
        /// </summary>
        public event DelegateEventTypes.VoidEvent MenuUpdated = delegate { };

        #endregion

        #region inherited

        /// <summary>
        /// The base start runs first; AppStart then returns at once and the rest of start-up
        /// continues in the background.
        /// </summary>
        public override void Start()
        {
            base.Start();
            AppStart();
        }

        void AppStart()
        {
            // Setup runs off the calling thread so Start returns at once; exceptions inside this
            // task are logged.
            Task.Run(async () =>
            {
              try
              {
                var setupReceipt = await PerformAppSetup();

                // The setter raises the property change, and the check below reads the backing
                // field it has just written.
                SetupSuccess = setupReceipt.Success;

                if (_setupSuccess)
                {
                    ISetupBundle bundle = await _zenvimexAPI.FetchSetupBundleAsync();
                    // The cast expects the bundle to implement IZenvimexSetupBundle; any cast
                    // failure lands in the catch below and is logged.
                    IZenvimexSetupBundle setupBundle = (IZenvimexSetupBundle)bundle;
                    ChromecastIntroductionText = setupBundle.AppCopyManager.GetCopy(ZenvimexAppCopy.CHROMECAST_INTRODUCTORY_TEXT);

                    SetupChildViewModels();
                    var deeplinkService = Mvx.Resolve<IPhxDeeplinkService>();
                    if (deeplinkService.HasDeeplinkQueued)
                    {
                        await deeplinkService.TryToNavigateToDeepLink();
                    }
                    else
                    {
                        // Without a queued deep link the app opens the home route with the
                        // user-history flag set.
                        await this.NavigationService.NavigateToAsync("/home?UserHistory=true");
                    }

                    // A successful receipt can still carry an error code. Its prompt is shown only
                    // after navigation and closes after the bundle's generic dialog timeout.
                    if (!String.IsNullOrEmpty(setupReceipt.ErrorCode))
                    {
                        var errorFlow = (await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().ToErrorPromptAsync(setupReceipt.ErrorCode, setupReceipt.ErrorMessage));
                        errorFlow.WithTimeout(setupBundle.GenericDialogPromptTimeout);
                        await errorFlow.ExecuteAsync();
                    }
                }
              }
              catch (Exception ex)
              {
                  Mvx.Error("App start failed: {0}", ex);
              }
            });
        }

        /// <summary>
        /// Each retry is a new run of the setup worker. The first receipt that succeeds or
        /// disallows retry is returned. For example, runs that give failed-retryable,
        /// failed-retryable, then success make three runs and return the third receipt.
        /// </summary>
        public async Task<IFlowReceipt> PerformAppSetup()
        {
            IFlowReceipt flow = await _flowFactory.ResolveFlowWorker<IAppSetupFlowWorker>().ExecuteAsync();
            if (!flow.Success && flow.AllowRetry)
            {
                flow = await PerformAppSetup();
            }
            return flow;
        }

        #endregion

        #region properties

        bool _setupSuccess;
        public Boolean SetupSuccess
        {
            get { return _setupSuccess; }
            set { SetProperty(ref _setupSuccess, value); }
        }

        private IFormattedText _chromecastIntroductionText;
        public IFormattedText ChromecastIntroductionText
        {
            get { return _chromecastIntroductionText; }
            set { SetProperty(ref _chromecastIntroductionText, value); }
        }

        MenuViewModel _menuViewModel;
        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
            private set
            {
                _menuViewModel = value;
                RaisePropertyChanged(() => MenuViewModel);
            }
        }

        /// <summary>
        /// Returns a fresh empty list until the menu view model is loaded, so bindings see an empty
        /// toolbar rather than null.
        /// </summary>
        public override List<MenuItem> ToolBarMenuItems
        {
            get
            {
                if (_menuViewModel != null)
                {
                    return _menuViewModel.CurrentSupportedToolbarMenuItems;
                }

                return new List<MenuItem>();
            }
        }
        #endregion
    }
}
