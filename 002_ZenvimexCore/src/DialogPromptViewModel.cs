namespace Zenvimex.Core
{
    /// <summary>
    /// A prompt shown as a small dialog over the screen ("dialog_prompt", e.g. the still-watching
    /// prompt): the prompt flow fills and awaits it as any prompt; touching outside it closes it
    /// without an answer.
    /// </summary>
    public partial class DialogPromptViewModel : PromptViewModel
    {
    }
}
