/*
 * View model for the marketing gate shown before login. The constructor builds a background image
 * key from the device form factor and product name, and asks for the login button copy without
 * waiting for it. LoginCommand runs the authentication flow. Only when the session ends up
 * authenticated does it complete FlowCompletionSource with a successful "GATEDFLOW" receipt, which
 * is what GatedFlowWorker awaits before closing this screen. A failed or cancelled login leaves
 * the source incomplete, so the user can try again.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Core
{
    /// <summary>
    /// @class MarketingViewModel
    /// </summary>
    public class MarketingViewModel : PhxFlowViewModel, IPhxDialogViewModel
    {
        private Color _backgroundColor;
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                // SetProperty stores the value and raises the change notification only when the
                // value actually differs.
                SetProperty(ref _backgroundColor, value);
            }
        }

        private ImageInfo _backgroundImage;
        /// <summary>
        /// Gets or sets the background image.
        /// </summary>
        /// <value>The background image.</value>
        public ImageInfo BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            set
            {
                SetProperty(ref _backgroundImage, value);
            }
        }

        private MvxCommand _loginCommand;
        /// <summary>
        /// Gets the login command.
        /// </summary>
        /// <value>The login command.</value>
        public MvxCommand LoginCommand
        {
            get
            {
                // The command is created on first access and cached. Because the delegate is
                // async, executing the command returns at the first await, not when the login
                // finishes.
                return _loginCommand = _loginCommand ?? new MvxCommand(async () =>
                    await LoginCommandExecute()
                );
            }
        }

        private IFormattedText _loginButtonTitle;

        /// <summary>
        /// Gets the login button title.
        /// </summary>
        /// <value>The login button title.</value>
        public IFormattedText LoginButtonTitle
        {
            get { return _loginButtonTitle; }
            // Unlike the other properties, this setter raises the change notification on every
            // assignment, even when the value is unchanged.
            set
            {
                _loginButtonTitle = value;
                RaisePropertyChanged(() => LoginButtonTitle);
            }
        }

        private readonly IFlowFactory _flowFactory;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IAppCopySetter _copySetter;

        /// <summary>
        /// Initializes a new instance of MarketingViewModel
        /// </summary>
        public MarketingViewModel( IFlowFactory flowFactory, IZenvimexAuthenticationSession authSession, IAppCopySetter copySetter, IApplicationProperties appProperties)
        {            
            // A phone with product name "P" gives "MOBILE_MARKETING_P". Any other form factor uses
            // the TABLET prefix.
            string name = string.Format("{0}_{1}",
                Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.Phone ? "MOBILE_MARKETING" : "TABLET_MARKETING",
                appProperties.ProductName);
    
            _flowFactory = flowFactory;

            _authSession = authSession;
            // With VODSiteID 12 and the name above, ImageUrl becomes
            // "0:12:STATIC:MOBILE_MARKETING_P".
            BackgroundImage = new ImageInfo() { ImageSource = new ZenvimexImageSource(1), ImageUrl = string.Format("0:{0}:STATIC:{1}", appProperties.VODSiteID, name)};

            _copySetter = copySetter;
            // The copy id must be registered before ApplyAsync so that the callback receives it.
            _copySetter.RegisterCopy(ZenvimexAppCopy.MARKETING_LOGIN_BUTTON_TEXT);
            // This call is not awaited, so LoginButtonTitle stays null until the callback runs.
            // Items with other ids are ignored.
            _copySetter.ApplyAsync(formattedItems =>
            {
                foreach (var item in formattedItems)
                {
                    if (item.Id == ZenvimexAppCopy.MARKETING_LOGIN_BUTTON_TEXT)
                    {
                        LoginButtonTitle = item;
                    }
                }
            });           
        }

        private async Task LoginCommandExecute()
        {
			// The provider has to be selected before the auth flow runs, so that the flow
			// authenticates against it.
			_authSession.SelectProvider (AuthenticationProviderID.ZENVIMEX_GO_PLAY);
            await _flowFactory.ResolveFlowWorker<IAuthFlowWorker>().ExecuteAsync();
            
            if (_authSession.IsAuthenticated)
            {
                // TrySetResult does not throw if the source was already completed by an earlier
                // login.
                FlowCompletionSource.TrySetResult(new FlowReceipt("GATEDFLOW", true));
            }
        }
            
        /// <summary>
        /// This is the same name that GatedFlowWorker passes to NavigateToAsync.
        /// </summary>
        public override string FlowName()
        {
            return "marketing";
        }
    }
}
