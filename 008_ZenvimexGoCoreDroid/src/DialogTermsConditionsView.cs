using Android.OS;
using Android.Views;
using Phoenix.Platform.Droid;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// The terms as a dialog ("dialog_terms_conditions", opened by a prompt's footer button): the
    /// terms with their accept and decline buttons.
    /// </summary>
    public class DialogTermsConditionsView : PhxDialogFragment<DialogTermsConditionsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.dialog_terms_conditions_view);
        }
    }
}
