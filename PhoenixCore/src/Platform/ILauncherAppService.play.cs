using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial interface ILauncherAppService
    {
        /// <summary>
        /// Starts the app the asset names; false when there is none.
        /// </summary>
        bool LaunchApp(AppAsset app);

        /// <summary>
        /// Called first when the app resumes, so the launcher catches up on what happened while it
        /// slept (such as system updates that finished downloading).
        /// </summary>
        Task WillResumeApplication();

        /// <summary>
        /// Looks for an update of this app at the address and offers to install it.
        /// </summary>
        void CheckForUpdates(string upgradeUrl);

        /// <summary>
        /// Offers the box's pending system updates again (with <paramref name="mandatoryOnly"/>,
        /// only when one of them is mandatory).
        /// </summary>
        Task ProcessUpdateStatus(bool mandatoryOnly);
    }
}
