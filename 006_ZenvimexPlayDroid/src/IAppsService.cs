/*
 * Declares a three-way guided setup outcome and a hook through which an object is handed an
 * AppsService.
 */
using Android.Util;
using Phoenix.Core.Platform;
using Phoenix.Core.Services;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
	public enum GuidedSetupResult
	{
		SUCCESS,
		ERROR,
		CONNECTION
	}

	public interface IAppsServiceConsumer
	{
		void SetAppsService(AppsService service);
	}
}
