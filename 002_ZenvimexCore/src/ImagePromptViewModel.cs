using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Prompt dialog whose behaviour all comes from DialogSelectionViewModel.
    /// </summary>
    public class ImagePromptViewModel : DialogSelectionViewModel<IPromptOption>
    {
        public ImagePromptViewModel ()
        {
        }
    }
}
