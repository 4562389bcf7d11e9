/*
 * Dialog selection view model of prompt options, adding nothing to its base.
 */
using Phoenix.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    public class ImagePromptViewModel : DialogSelectionViewModel<IPromptOption>
    {
        public ImagePromptViewModel ()
        {
        }
    }
}
