using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// A service that wants to hear about the application's life cycle. Register it with
    /// IApplicationLifecycleManager.RegisterApplicationLifecycleCallbacks.
    /// </summary>
    public partial interface IApplicationLifecycleCallbacks
    {
        Task OnApplicationInitialiseAsync();

        Task OnApplicationStartAsync();

        Task OnApplicationResumeAsync();

        Task OnApplicationPauseAsync();

        Task OnApplicationStopAsync();
    }
}
