namespace Phoenix.Platform.Droid
{
    public enum PhxPopoverDialogPosition
    {
        /// <summary>
        /// Names the corner of the anchor that the popover dialog is placed at.
        /// </summary>
        TOP_LEFT, TOP_RIGHT,
        BOTTOM_LEFT, BOTTOM_RIGHT,
    }
}
