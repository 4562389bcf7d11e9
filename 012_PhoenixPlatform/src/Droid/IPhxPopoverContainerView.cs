/*
 * Contract for a view that hosts a popover: it supplies the source view, the dialog's position and
 * an anchor view for each popover type.
 */
using Android.Views;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    public interface IPhxPopoverContainerView
    {
        View PopoverSourceView { get; }
        PhxPopoverDialogPosition DialogPosition { get; }
        View PopoverAnchorViewForType(PhxPopoverType popoverType);
    }
}
