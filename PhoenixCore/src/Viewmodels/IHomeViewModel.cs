namespace Phoenix.Core
{
    /// <summary>
    /// Marks the app's home screen.
    /// </summary>
    public partial interface IHomeViewModel : IPhxViewModel
    {
    }
}
