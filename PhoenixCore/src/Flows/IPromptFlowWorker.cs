using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// A dialog offering a list of options; the chosen one is in SelectedOption afterwards (null
    /// when the prompt was dismissed or timed out).
    /// </summary>
    public partial interface IPromptFlowWorker : IDialogFlowWorker
    {
        IPromptOption SelectedOption { get; }

        IPromptFlowWorker WithOptionList(List<IPromptOption> options);

        IPromptFlowWorker WithImageID(string imageID);

        IPromptFlowWorker WithImageSource(int source);

        /// <summary>
        /// Bit flags of NavigationOption that override the screen's back and close buttons.
        /// </summary>
        IPromptFlowWorker WithNavigationOptions(int options);

        IPromptFlowWorker WithFocusOption(int focus);
    }
}
