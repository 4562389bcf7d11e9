/*
 * Declares a view host that is handed a PhxViewModelRequest to show and returns a bool.
 */
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Phoenix.Platform.Droid
{
	public interface IPhxDroidViewHost 
	{
		bool Show(PhxViewModelRequest request);
    }
}
