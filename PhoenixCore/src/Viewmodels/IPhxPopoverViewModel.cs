namespace Phoenix.Core
{
    /// <summary>
    /// Marks a view model shown as a popover anchored to the element that opened it.
    /// </summary>
    public partial interface IPhxPopoverViewModel : IPhxViewModel
    {
    }
}
