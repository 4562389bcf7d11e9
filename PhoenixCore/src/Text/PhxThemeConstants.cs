namespace Phoenix.Core
{
    /// <summary>
    /// Colours every Phoenix theme shares.
    /// </summary>
    public partial class PhxThemeConstants
    {
        public static class Named
        {
            /// <summary>
            /// Black at 80% opacity, laid over content behind menus and dialogs.
            /// </summary>
            public static readonly Color Dimmer = Color.FromArgb(204, 0, 0, 0);
        }
    }
}
