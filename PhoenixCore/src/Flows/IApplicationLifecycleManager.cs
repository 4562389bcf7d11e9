using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Receives the application's life-cycle events (from setup and from the host) and passes
    /// them on to the registered callbacks.
    /// </summary>
    public partial interface IApplicationLifecycleManager
    {
        void RegisterApplicationLifecycleCallbacks(IApplicationLifecycleCallbacks callbacks);

        /// <summary>
        /// Before the setup bundle is fetched.
        /// </summary>
        Task OnInitialiseAsync();

        /// <summary>
        /// Once a live setup bundle has arrived.
        /// </summary>
        Task OnStartAsync();

        /// <summary>
        /// Once app setup has succeeded.
        /// </summary>
        Task OnSetupAsync();

        /// <summary>
        /// The app went to the background.
        /// </summary>
        Task OnSleepAsync();

        /// <summary>
        /// The app came back to the foreground.
        /// </summary>
        Task OnResumeAsync();

        void OnScreenOn();

        void OnScreenOff();

        void ForceExitApp();
    }
}
