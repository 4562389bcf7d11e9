/*
 * When the page initialises, sets the title and footer labels from freshly refreshed copy and then
 * loads the entries; each later appearance reloads the entries and greeting on a background task.
 * Entries are fetched from two menu locations, filtered, and wrapped as selections whose
 * identifier is the menu item itself, so picking one navigates to its deep link. The footer
 * commands navigate to fixed routes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// The settings page: a greeting for the signed-in user, the settings entries of the setup
    /// bundle's menu (its overflow entries, such as help and feedback, those the user may see),
    /// the app's version, and footer links to the terms of use and privacy. Picking an entry
    /// opens its page. The entries and greeting are read again whenever the page appears, since
    /// signing in or out changes them.
    /// </summary>
    public partial class SettingsViewModel : PhxToolbarViewModel
    {
        /// <summary>
        /// Routes passed to the navigation service by the footer commands.
        /// </summary>
        public const string TERMS_ROUTE = "terms_conditions";
        public const string PRIVACY_ROUTE = "privacy";

        protected readonly IZenvimexAPIService _apiService;
        protected readonly IAppCopySetter _copySetter;
        protected readonly IZenvimexAuthenticationSession _authSession;
        protected readonly IApplicationProperties _appProperties;
        protected readonly IApplicationSettings _applicationSettings;

        List<Selection<MenuItem>> _settingsMenuItems;
        IFormattedText _welcomeText;
        IFormattedText _footerLeftItemText;
        IFormattedText _footerRightItemText;
        MvxCommand<Selection<MenuItem>> _selectCommand;
        MvxCommand _footerLeftItemCommand;
        MvxCommand _footerRightItemCommand;

        public SettingsViewModel(IZenvimexAPIService apiService, IAppCopySetter copySetter,
            IZenvimexAuthenticationSession authSession, IApplicationProperties appProperties,
            IApplicationSettings applicationSettings)
        {
            _apiService = apiService;
            _copySetter = copySetter;
            _authSession = authSession;
            _appProperties = appProperties;
            _applicationSettings = applicationSettings;
        }

        public List<Selection<MenuItem>> SettingsMenuItems
        {
            get { return _settingsMenuItems; }
            set { SetProperty(ref _settingsMenuItems, value); }
        }

        /// <summary>"Hello" and the user's name; null while signed out.</summary>
        public IFormattedText WelcomeText
        {
            get { return _welcomeText; }
            set { SetProperty(ref _welcomeText, value); }
        }

        public IFormattedText FooterLeftItemText
        {
            get { return _footerLeftItemText; }
            set { SetProperty(ref _footerLeftItemText, value); }
        }

        public IFormattedText FooterRightItemText
        {
            get { return _footerRightItemText; }
            set { SetProperty(ref _footerRightItemText, value); }
        }

        public string VersionText
        {
            // Name and version are joined by one space and read on each access; for example, "App"
            // and "1.0" give "App 1.0".
            get { return _appProperties.AppName + " " + _appProperties.Version; }
        }

        public MvxCommand<Selection<MenuItem>> SelectCommand
        {
            // The commands are created on first access and reused afterwards.
            get { return _selectCommand ?? (_selectCommand = new MvxCommand<Selection<MenuItem>>(SelectCommandExecute)); }
        }

        /// <summary>Opens the terms of use.</summary>
        public MvxCommand FooterLeftItemCommand
        {
            get { return _footerLeftItemCommand ?? (_footerLeftItemCommand = new MvxCommand(() => NavigationService.NavigateToAsync(TERMS_ROUTE, NavigationContext))); }
        }

        /// <summary>Opens the privacy settings.</summary>
        public MvxCommand FooterRightItemCommand
        {
            get { return _footerRightItemCommand ?? (_footerRightItemCommand = new MvxCommand(() => NavigationService.NavigateToAsync(PRIVACY_ROUTE, NavigationContext))); }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Copy is refreshed first so that the title and footer labels read from it are
            // current.
            await _copySetter.RefreshCopyAsync();
            NavigationTitle = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_TITLE).StringValue;
            FooterLeftItemText = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_FOOTER_LEFT_ITEM_TEXT);
            FooterRightItemText = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_FOOTER_RIGHT_ITEM_TEXT);
            // The entries load here and again on every appearance.
            await LoadMenuItemsAsync();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            OnViewAppeared();
        }

        /// <summary>Reads the entries and the greeting again.</summary>
        protected virtual void OnViewAppeared()
        {
            // Runs on a background task, so the page appears without waiting for the fetch, and
            // the properties update when it completes.
            PhxTask.RunOnBackground(LoadMenuItemsAsync);
        }

        protected virtual void SelectCommandExecute(Selection<MenuItem> item)
        {
            // A null selection is ignored, and picking an entry without a deep link path does
            // nothing.
            if (item != null && !string.IsNullOrEmpty(item.Identifier.DeepLinkPath))
            {
                NavigationService.NavigateToAsync(item.Identifier.DeepLinkPath, NavigationContext);
            }
        }

        protected virtual async Task LoadMenuItemsAsync()
        {
            // The overflow entries come before the anchored ones, and both fetches finish before
            // any filtering.
            var items = (await _apiService.FetchMenuItems(MenuLocation.OverflowMenu))
                .Concat(await _apiService.FetchMenuItems(MenuLocation.AnchoredOverflowMenu))
                .FilterByAuth()
                .FilterByEntitlements();
            // The menu item's text becomes the title, and the item itself becomes the identifier
            // that SelectCommandExecute reads the deep link from.
            SettingsMenuItems = items.Select(x => new Selection<MenuItem> { Title = new PhxFormattedText(x.Text), Identifier = x }).ToList();
            // The greeting copy receives the username as its argument.
            WelcomeText = _authSession.IsAuthenticated
                ? _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_WELCOME_TEXT, _authSession.Username)
                : null;
        }
    }
}
