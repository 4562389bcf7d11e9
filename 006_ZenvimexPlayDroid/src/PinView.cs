/*
 * Shows the PIN prompt as a dialog fragment that is not fullscreen and is transparent, with its
 * view inflated from the PinPromptView layout by the base helper.
 */
using Zenvimex.Core;
using Android.Views;
using Android.OS;

namespace Zenvimex.Play.Droid
{	
	public class PinView : BaseDialogFragment<PinViewModel>
	{
		protected override bool Fullscreen { get { return false; } }
		protected override bool Transparent { get { return true; } }

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            return OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.PinPromptView);
		}
	}
}
