/*
 * Extends the MvvmCross fragment host with asynchronous Close and PopTo driven by a
 * PhxPresentationHint, a Destroyed completion source, a SwitchViewModel accessor and a
 * WillBeDestroyed notification.
 */
using System.Threading.Tasks;

using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    
	public interface IPhxFragmentHost : Cirrious.MvvmCross.Droid.FullFragging.Presenter.IMvxFragmentHost
	{
        Task<bool> Close(PhxPresentationHint hint);
        Task<bool> PopTo(PhxPresentationHint hint);

        TaskCompletionSource<bool> Destroyed {get;}
        IPhxViewModel SwitchViewModel {get;}
        void WillBeDestroyed();
    }

}
