/*
 * Declares a presenter's non-generic registration and unregistration of view models at an
 * IPhxDroidViewHost.
 */
namespace Phoenix.Platform.Droid
{
    public interface IPhxDroidPlayerViewPresenter
    {
        void RegisterViewModelAtViewHost(IPhxDroidViewHost host);
        void UnRegisterViewModelAtViewHost(IPhxDroidViewHost host);
    }
}
