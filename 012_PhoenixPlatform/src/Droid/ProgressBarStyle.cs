namespace Phoenix.Platform.Droid
{
    public enum ProgressBarStyle
    {
        CAROUSEL,
        LIVE,
        BUTTON,
        COLORED,
        /// <summary>
        /// USER_DEFINED stands for a style that the caller sets up itself.
        /// </summary>
        USER_DEFINED,

        // The ring of a composite button's progress (the Go app's buttons).
        Pac
    }
}
