namespace Phoenix.Core
{
    /// <summary>
    /// Marks a view model shown as a page inside the dialog or deck that is already open.
    /// </summary>
    public partial interface IPhxChildPageViewModel : IPhxViewModel
    {
    }
}
