/*
 * Styling hooks for cast screens: the view, the device chooser, the connection, mini and expanded
 * controllers, and the introduction overlay. The volume image is chosen from a connected flag.
 */
namespace Zenvimex.Core
{
	public interface IGoogleCastStyle
	{
		void SetViewCastStyle();
		void SetStyleForCastDeviceChooser();
		void SetStyleConnectionController();
		void SetStyleForMinicroController();
		void SetSyleForExpandedController();
		void SetVolumeImageBasedOnCastState(bool connected);
		void SetButtonTypeForExpandedController(bool showCloseCaption = false);
		void SetStyleForIntroductionOverlay();
	}
}
