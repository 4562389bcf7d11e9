namespace Phoenix.Core
{
    public partial interface ILauncherAppService
    {
        /// <summary>
        /// Starts the installed app (or system screen) with this id; false when there is none.
        /// </summary>
        bool LaunchApp(string appId);
    }
}
