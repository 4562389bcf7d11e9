/*
 * Runs a username/password login dialog as a flow step that finishes by completing its
 * FlowCompletionSource with a LOGINFLOW receipt. The receipt is true when the login command runs
 * with both fields filled. It is false when an EndLoginMessage arrives or when a provider change
 * leaves the session on the ELTERA_TBOX provider. Receipts from provider flows run in the meantime
 * are appended to it. Display texts are registered with the copy setter and assigned
 * asynchronously as they arrive, while setup-bundle URLs drive the forgot, sign-up and more-info
 * actions. Focus is tracked so the field placeholder follows the focused field.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Polly;
using Polly.Retry;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    public class LoginViewModel : DialogViewModel
    {
        //-----------------------------------------------------
        // Login Commands
        //-----------------------------------------------------

        private MvxCommand _loginCommand;
        /// <summary>
        /// Created on first access and reused. The enabled check is repeated inside the action, so
        /// a bound control that still fires with an empty field does nothing. No credential check
        /// happens here: the receipt carries only the true flag and the provider receipts.
        /// </summary>
        public MvxCommand LoginCommand
        {
            get
            {
                if (_loginCommand == null) {
                    _loginCommand = new MvxCommand(() =>
                    {
                        if (LoginButtonEnabled) {
                            this.EndLogin(true);
                        }
                    });
                }
                return _loginCommand;
            }
        }

        //-----------------------------------------------------

        private bool _isAuthenticating;
        public bool IsAuthenticating
        {
            get { return _isAuthenticating; }
            set { SetProperty(ref _isAuthenticating, value); }
        }

        //-----------------------------------------------------

        private MvxCommand _signupCommand;
        /// <summary>
        /// Opens the create-username page from the setup bundle in the in-app browser.
        /// </summary>
        public MvxCommand SignupCommand
        {
            get
            {
                if (_signupCommand == null) {
                    _signupCommand = new MvxCommand(() =>
                    {
                        SignupCommandExecute();
                    });
                }
                return _signupCommand;
            }
        }

        //-----------------------------------------------------

        private bool _showProviderButton;
        public bool ShowProviderButton
        {
            get { return _showProviderButton; }
            set { SetProperty(ref _showProviderButton, value); }
        }

        //-----------------------------------------------------

        private bool _showCreateButton;
        public bool ShowCreateButton
        {
            get { return _showCreateButton; }
            set { SetProperty(ref _showCreateButton, value); }
        }

        //-----------------------------------------------------

        private List<IFlowReceipt> _providerReceipts;

        private MvxCommand _changeProviderCommand;
        /// <summary>
        /// Runs the provider selection flow with a forced override and records its receipt so
        /// EndLogin can attach it later. If, afterwards, the session provider is a Zenvimex
        /// provider identified as ELTERA_TBOX, the dialog ends the login flow with false at once.
        /// Otherwise the dialog stays open.
        /// </summary>
        public MvxCommand ChangeProviderCommand
        {
            get
            {
                if (_changeProviderCommand == null) {
                    _changeProviderCommand = new MvxCommand(async () =>
                    {
                        IFlowReceipt receipt = await (_flowFactory.ResolveFlowWorker<IProviderFlowWorker>()
                                                                             .WithForceOverride(true)
                                                                         .WithNavigationContext(NavigationContext)
                                                               as IProviderFlowWorker).ExecuteAsync();
                        _providerReceipts.Add(receipt);

                        if (_authSession.Provider != null && _authSession.Provider as IZenvimexAuthenticationProvider != null && (_authSession.Provider as IZenvimexAuthenticationProvider).Identifier == AuthenticationProviderID.ELTERA_TBOX) {
                            this.EndLogin(false);
                        }

                    });
                }
                return _changeProviderCommand;
            }
        }

        //-----------------------------------------------------
        // Login Formatted Texts
        //-----------------------------------------------------

        private IFormattedText _focusFieldPlaceHolderText;
        /// <summary>
        /// Placeholder shown for whichever field has focus. The FocusField setter and the two
        /// placeholder setters keep it in step.
        /// </summary>
        public IFormattedText FocusFieldPlaceHolderText
        {
            get { return _focusFieldPlaceHolderText; }
            set { SetProperty(ref _focusFieldPlaceHolderText, value); }
        }


        //-----------------------------------------------------
        // Login Actual values
        //-----------------------------------------------------

        private FocusField _focus = FocusField.USERNAME;
        /// <summary>
        /// Every assignment also overwrites _lastFocusField, including NONE. The value restored
        /// when the view reappears is therefore whatever was last written here or by the
        /// Username/Password setters. USERNAME and PASSWORD copy their own placeholder; any other
        /// value leaves the current placeholder in place.
        /// </summary>
        public FocusField FocusField
        {
            get => _focus;
            set
            {
                _focus = value;
                _lastFocusField = value;
                RaisePropertyChanged(() => FocusField);

                if (_focus == FocusField.USERNAME) {
                    FocusFieldPlaceHolderText = UsernamePlaceHolderText;
                }
                else if (_focus == FocusField.PASSWORD) {
                    FocusFieldPlaceHolderText = PasswordPlaceHolderText;
                }
            }
        }

        //-----------------------------------------------------

        private IFormattedText _usernamePlaceHolderText;
        private string _username = "";
        /// <summary>
        /// Any assignment, including the programmatic one in Initialize, marks the username as the
        /// last focused field. LoginButtonEnabled is raised too, because it is derived from both
        /// fields and has no setter of its own.
        /// </summary>
        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                _lastFocusField = FocusField.USERNAME;
                RaisePropertyChanged(() => Username);
                RaisePropertyChanged(() => LoginButtonEnabled);
            }
        }

        /// <summary>
        /// Texts arrive asynchronously from the copy setter, possibly after focus was set. A late
        /// username placeholder is therefore pushed straight to the focused-field placeholder when
        /// the username field has focus.
        /// </summary>
        public IFormattedText UsernamePlaceHolderText
        {
            get { return _usernamePlaceHolderText; }
            set
            {
                _usernamePlaceHolderText = value;
                RaisePropertyChanged(() => UsernamePlaceHolderText);

                if (_focus == FocusField.USERNAME) {
                    FocusFieldPlaceHolderText = value;
                }
            }
        }

        //-----------------------------------------------------

        private IFormattedText _passwordPlaceHolderText;
        private string _password = "";
        /// <summary>
        /// Only a non-empty value marks the password as last focused and clears Error. Typing thus
        /// clears a shown error, while emptying the field leaves both unchanged.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                if (!string.IsNullOrEmpty(_password)) {
                    _lastFocusField = FocusField.PASSWORD;
                }
                RaisePropertyChanged(() => Password);
                RaisePropertyChanged(() => LoginButtonEnabled);
                if (!string.IsNullOrEmpty(_password)) {
                    Error = null;
                }
            }
        }

        public IFormattedText PasswordPlaceHolderText
        {
            get { return _passwordPlaceHolderText; }
            set
            {
                _passwordPlaceHolderText = value;
                RaisePropertyChanged(() => PasswordPlaceHolderText);
                if (_focus == FocusField.PASSWORD) {
                    FocusFieldPlaceHolderText = value;
                }
            }
        }

        /// <summary>
        /// True only when both fields are non-empty. User "a" with password "" gives false; "a" and
        /// "b" gives true. The value is recomputed on each read and re-announced by both setters.
        /// </summary>
        public bool LoginButtonEnabled
        {
            get { return !String.IsNullOrEmpty(_password) && !String.IsNullOrEmpty(_username); }
        }

        //-----------------------------------------------------

        private IFormattedText _loginButtonTitle;
        public IFormattedText LoginButtonTitle
        {
            get { return _loginButtonTitle; }
            set
            {
                _loginButtonTitle = value;
                RaisePropertyChanged(() => LoginButtonTitle);
            }
        }

        //-----------------------------------------------------

        private IFormattedText _signupButtonTitle;
        public IFormattedText SignupButtonTitle
        {
            get { return _signupButtonTitle; }
            set
            {
                _signupButtonTitle = value;
                RaisePropertyChanged(() => SignupButtonTitle);
            }
        }

        //-----------------------------------------------------

        private IFormattedText _providerButtonTitle;
        public IFormattedText ProviderButtonTitle
        {
            get { return _providerButtonTitle; }
            set
            {
                _providerButtonTitle = value;
                RaisePropertyChanged(() => ProviderButtonTitle);
            }
        }

        //-----------------------------------------------------

        private IFormattedText _forgotUsernamePasswordText;
        /// <summary>
        /// The handler is removed from the previous text before the swap, so a replaced text no
        /// longer calls into this view model. Assigning the same object twice leaves a single
        /// subscription from this setter.
        /// </summary>
        public IFormattedText ForgotUsernamePasswordText
        {
            get { return _forgotUsernamePasswordText; }
            set
            {
                if (_forgotUsernamePasswordText != null)
                {
                    _forgotUsernamePasswordText.OnClickableRegionSelected -= HandleClickableRegionSelected;
                }
                
                _forgotUsernamePasswordText = value;
                
                if (_forgotUsernamePasswordText != null)
                {
                    _forgotUsernamePasswordText.OnClickableRegionSelected += HandleClickableRegionSelected;
                }
                RaisePropertyChanged(() => ForgotUsernamePasswordText);
            }
        }

        //-----------------------------------------------------

        private MvxCommand _moreInfoCommand;
        public MvxCommand MoreInfoCommand
        {
            get
            {
                if (_moreInfoCommand == null) {
                    _moreInfoCommand = new MvxCommand(async () => await MoreInfoCommandExecute());
                }
                return _moreInfoCommand;
            }
        }

        //-----------------------------------------------------

        private IFormattedText _moreInfoButtonTitle;
        public IFormattedText MoreInfoButtonTitle
        {
            get { return _moreInfoButtonTitle; }
            set
            {
                _moreInfoButtonTitle = value;
                RaisePropertyChanged(() => MoreInfoButtonTitle);
            }
        }

        //-----------------------------------------------------
        // LoginFlowWorker 
        //-----------------------------------------------------

        private readonly IFlowFactory _flowFactory;

        //-----------------------------------------------------
        // Zenvimex API
        //-----------------------------------------------------

        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IZenvimexAPIService _apiService;

        //-----------------------------------------------------
        // Constructor
        //-----------------------------------------------------

        private MvxSubscriptionToken _endLoginToken;

        /// <summary>
        /// The flow factory, auth session and API service are kept for later commands. The copy
        /// setter and messenger are used here to load texts and to listen for EndLoginMessage.
        /// </summary>
        public LoginViewModel(IFlowFactory flowFactory, IZenvimexAuthenticationSession authSession, IAppCopySetter copySetter, IZenvimexAPIService apiService, IMvxMessenger messenger)
        {
            _flowFactory = flowFactory;
            _authSession = authSession;
            _apiService = apiService;

            _providerReceipts = new List<IFlowReceipt>();

            //-----------------------------------------------------

            ShowProviderButton = false;
            // The create-account button is hidden only for the BIG_ZENVIMEX product type; the
            // provider button starts hidden.
            ShowCreateButton = Mvx.Resolve<IApplicationProperties>().ProductType != ProductType.BIG_ZENVIMEX;
            CopySetter = copySetter;
            // Every copy id read later must be registered first. That covers the eight mapped in
            // the callback below, plus SIGNUP_TITLE and SIGNUP_TEXT, which the callback skips and
            // MoreInfoCommandExecute reads through GetCopy.
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_LOGIN_TITLE_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_LOGIN_BUTTON_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_LOGIN_NOFOXTELACCOUNT_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_FORGOT_USERNAME_PASSWORD_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_SIGNUP_TITLE);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_USERNAME_PLACEHOLDER_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_PASSWORD_PLACEHOLDER_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_WELCOME_NONUSER_TEXT);
            CopySetter.RegisterCopy(ZenvimexAppCopy.SIGNUP_TITLE);
            CopySetter.RegisterCopy(ZenvimexAppCopy.SIGNUP_TEXT);

            // Each delivered item is matched by Id to its property, and ids with no branch are
            // ignored. Assigning ForgotUsernamePasswordText here is what attaches the
            // clickable-region handler.
            CopySetter.ApplyAsync(formattedItems =>
            {
                foreach (var item in formattedItems)
                {
                    if (item.Id == ZenvimexAppCopy.LOGIN_LOGIN_TITLE_TEXT)
                    {
                        Title = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_LOGIN_BUTTON_TEXT)
                    {
                        LoginButtonTitle = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_LOGIN_NOFOXTELACCOUNT_TEXT)
                    {
                        ProviderButtonTitle = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_FORGOT_USERNAME_PASSWORD_TEXT)
                    {
                        ForgotUsernamePasswordText = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_SIGNUP_TITLE)
                    {
                        SignupButtonTitle = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_USERNAME_PLACEHOLDER_TEXT)
                    {
                        UsernamePlaceHolderText = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_PASSWORD_PLACEHOLDER_TEXT)
                    {
                        PasswordPlaceHolderText = item;
                    }
                    else if (item.Id == ZenvimexAppCopy.LOGIN_WELCOME_NONUSER_TEXT)
                    {
                        MoreInfoButtonTitle = item;
                    }
                }
            });

            // The token is stored so Finalize can dispose it and stop late messages from
            // completing this flow.
            _endLoginToken = messenger.Subscribe<EndLoginMessage>(HandleEndLoginMessage);
        }

        //-----------------------------------------------------
        // IFlowWorker
        //-----------------------------------------------------

        public override string FlowName()
        {
            // Matches the flow name used in every receipt this class builds.
            return "LOGINFLOW";
        }

        public override Task Initialize()
        {
            // Prefills both fields from the parameter bundle, defaulting to empty. Trace: a
            // username and a non-empty password set _lastFocusField to PASSWORD. The FocusField
            // assignment then resets both the focus and _lastFocusField to USERNAME and shows the
            // username placeholder.
            Username = GetParameterBundleValueForKey("username", "");
            Password = GetParameterBundleValueForKey("password", "");
            this.FocusField = FocusField.USERNAME;
            return base.Initialize();
        }

        private void HandleEndLoginMessage(EndLoginMessage message)
        {
            this.EndLogin(false);
        }

        private void EndLogin(bool result)
        {
            // Provider receipts are appended in the order they were recorded, so the caller gets
            // every provider change made during this dialog together with the login result.
            FlowReceipt receipt = new FlowReceipt("LOGINFLOW", result);
            foreach(var pReceipt in _providerReceipts)
            {
                receipt.AppendReceipt(pReceipt);
            }

            // Several paths reach this call: the login command, an EndLoginMessage and a provider
            // change that lands on ELTERA_TBOX.
            FlowCompletionSource.TrySetResult(receipt);
        }

        /// <summary>
        /// The url argument is a clickable region id of the forgot text, not a web address. The
        /// setup bundle is fetched before the id is checked, and ids other than the two forgot
        /// regions cause no navigation. The target URL is encoded into the browser route so its own
        /// reserved characters stay inside the url parameter; for example, a?b=c&amp;d becomes
        /// a%3Fb%3Dc%26d.
        /// </summary>
        private async void HandleClickableRegionSelected(object sender, string url)
        {
            var setupBundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;

            if (url == ZenvimexAppCopy.LOGIN_FORGOT_USERNAME_REGION)
            {
                NavigationService.NavigateToAsync("browser"
                                                  + "?url=" + WebUtility.UrlEncode(setupBundle.URLForgotUsername),
                                                  NavigationContext);
            }
            else if (url == ZenvimexAppCopy.LOGIN_FORGOT_PASSWORD_REGION)
            {
                NavigationService.NavigateToAsync("browser"
                                                  + "?url=" + WebUtility.UrlEncode(setupBundle.URLForgotPassword),
                                                  NavigationContext);
            }
        }

        /// <summary>
        /// Uses the same route shape as the forgot links, pointing at the create-username address
        /// from the setup bundle.
        /// </summary>
        private async Task SignupCommandExecute()
        {
            var setupBundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
            await NavigationService.NavigateToAsync("browser"
                                                    + "?url=" + WebUtility.UrlEncode(setupBundle.URLCreateUsername),
                                                    NavigationContext);
        }

        /// <summary>
        /// Base finalization runs first. The event handler is then detached and the message
        /// subscription disposed. The token is left null, so a repeated Finalize skips the dispose.
        /// </summary>
        public async override Task Finalize()
        {
            await base.Finalize();

            if (_forgotUsernamePasswordText != null)
            {
                _forgotUsernamePasswordText.OnClickableRegionSelected -= HandleClickableRegionSelected;
            }
            if (_endLoginToken != null) {
                _endLoginToken.Dispose();
                _endLoginToken = null;
            }
        }

        /// <summary>
        /// Hiding sets focus to NONE, which also records NONE as the last field. Showing again
        /// assigns _lastFocusField, so the restored field is USERNAME or PASSWORD only if a
        /// username or a non-empty password was set while the view was hidden.
        /// </summary>
        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);
            if (becameVisible) {
                this.FocusField = _lastFocusField;
            }
            else {
                this.FocusField = FocusField.NONE;
            }
        }

        //-----------------------------------------------------
       
        private FocusField _lastFocusField = FocusField.USERNAME;

        /// <summary>
        /// Shows an OK-only prompt with the sign-up title, the sign-up text and an image chosen by
        /// form factor: the phone image on PHONE and the tablet image on any other form factor. The
        /// command awaits the prompt but ignores its result.
        /// </summary>
        private async Task MoreInfoCommandExecute()
        {
            var setupBundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;

            string imageId = "";

            if (Mvx.Resolve<IPlatformProperties>().DeviceFormFactor == FormFactor.PHONE)
            {
                imageId = setupBundle.PhoneSignUpImageId;
            }
            else
            {
                imageId = setupBundle.TabletSignUpImageId;
            }

            await (_flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                                   .WithOptionList(PromptOption.OkList())
                                   .WithImageID(imageId)
                                   .WithTitle(CopySetter.GetCopy(ZenvimexAppCopy.SIGNUP_TITLE))
                                   .WithMessage(CopySetter.GetCopy(ZenvimexAppCopy.SIGNUP_TEXT))
                                   .WithTarget("provider_info")
                                   .WithNavigationContext(NavigationContext)
                           as IPromptFlowWorker).ExecuteAsync();
        }
    }
}
