namespace Phoenix.Core
{
    /// <summary>
    /// How a menu item's screen is shown: through normal navigation, or by the menu itself as a
    /// custom modal.
    /// </summary>
    public enum MenuPresentationStyle
    {
        Default,
        CustomModal
    }
}
