namespace Phoenix.Core
{
    /// <summary>
    /// Marks a view model shown as a dialog over the current screen.
    /// </summary>
    public partial interface IPhxDialogViewModel : IPhxViewModel
    {
    }
}
