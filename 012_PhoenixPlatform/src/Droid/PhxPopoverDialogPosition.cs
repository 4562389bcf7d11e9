namespace Phoenix.Platform.Droid
{
    public enum PhxPopoverDialogPosition
    {
        /// <summary>
        /// Names the corner of the anchor that the popover dialog is placed at.
        /// </summary>
        TOP_LEFT, TOP_RIGHT,
        BOTTOM_LEFT, BOTTOM_RIGHT,

        // Above the anchor, across; and a bubble pointing at the anchor (the Go app's synopsis).
        Top,
        Bubble,
    }
}
