namespace Zenvimex.Play.Droid
{
    using Android.Views;

    /// <summary>
    /// Settings Focus Search Listener handles focus redirection in the settings menu
    /// </summary>
    public class SettingsFocusSearchListener : BaseFocusSearchListener
    {
        /// <summary>
        /// Ons the focus search.
        /// Used to redirect focus 
        /// </summary>
        /// <returns>The focus search.</returns>
        /// <param name="focused">Focused.</param>
        /// <param name="direction">Direction.</param>
        /// <param name="defaultFocus">Default focus.</param>
        public override View OnFocusSearch(View focused, FocusSearchDirection direction, View defaultFocus)
        {
            // Only the power-off button or the settings list are accepted as focus targets.
            // Returning null makes the base decide.
            if(defaultFocus != null &&  (defaultFocus.Id == Resource.Id.nav_bar_hub_settings_power_off || 
                                         defaultFocus.Id == Resource.Id.settingsMenuList))
            {
				return defaultFocus;
			}
			
			return null;
		}
	}
}
