/*
 * Keeps one highlighted settings menu item on the TV. Loading the menu items resets the highlight
 * to the first entry. Selecting a different item while the view is visible moves the highlight and
 * navigates to that item's deep link.
 */
using System;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Phoenix.Core;
using System.Threading.Tasks;
using System.Linq;

namespace Zenvimex.Play.Core
{
    public class PlayTVSettingsViewModel : SettingsViewModel
    {
        /// <summary>
        /// The item currently highlighted; it is null before loading or when the menu is empty.
        /// </summary>
        Selection<MenuItem> _selectedItem;

        public PlayTVSettingsViewModel (IZenvimexAPIService apiService, IAppCopySetter copySetter
            , IZenvimexAuthenticationSession authSession, IApplicationProperties appProperties
            , IApplicationSettings applicationSettings)
            : base (apiService, copySetter, authSession, appProperties, applicationSettings)
        {
        }

        /// <summary>
        /// Overridden with an empty body, so the base view-appeared behaviour does not run.
        /// </summary>
        protected override void OnViewAppeared ()
        {            
        }

        protected override void SelectCommandExecute (Selection<MenuItem> item)
        {
            if (ViewVisible) {
                if (item != _selectedItem) {
                    if (_selectedItem != null) _selectedItem.Selected = false;
                    _selectedItem = item;
                    _selectedItem.Selected = true;
                    // Navigation is started but not awaited.
                    NavigationService.NavigateToAsync (item.Identifier.DeepLinkPath);
                }
            }
        }

        protected override async Task LoadMenuItemsAsync ()
        {
            await base.LoadMenuItemsAsync ();
            if (_selectedItem != null) _selectedItem.Selected = false;
            _selectedItem = SettingsMenuItems.FirstOrDefault ();
            if (_selectedItem != null) _selectedItem.Selected = true;
        }
    }
}
