namespace Phoenix.Core
{
    /// <summary>
    /// The app's main screen, which runs the app's setup and holds the menus.
    /// </summary>
    public partial interface IPhxMainViewModel : IPhxViewModel
    {
        /// <summary>True once the app's setup has succeeded.</summary>
        bool SetupSuccess { get; }

        /// <summary>Raised when any of the menus changes.</summary>
        event DelegateEventTypes.VoidEvent MenuUpdated;
    }
}
