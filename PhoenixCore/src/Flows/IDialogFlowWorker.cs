namespace Phoenix.Core
{
    /// <summary>
    /// A flow that shows a dialog screen and waits for its answer.
    /// </summary>
    public partial interface IDialogFlowWorker : IFlowWorker
    {
        /// <summary>
        /// The dialog's view model while it is alive; null before it opens or once it is gone.
        /// </summary>
        IPhxViewModel ViewModel { get; }

        IDialogFlowWorker WithTitle(IFormattedText title);

        IDialogFlowWorker WithMessage(IFormattedText message);

        IDialogFlowWorker WithError(IFormattedText error);

        IDialogFlowWorker WithPrompt(IFormattedText prompt);

        /// <summary>
        /// Milliseconds to wait for an answer; zero or less waits without limit.
        /// </summary>
        IDialogFlowWorker WithTimeout(int timeout);

        /// <summary>
        /// The route of the dialog screen, in place of the flow's default one.
        /// </summary>
        IDialogFlowWorker WithTarget(string target);

        /// <summary>
        /// True leaves closing the dialog to the caller.
        /// </summary>
        IDialogFlowWorker WithPreventClose(bool preventClose);

        IDialogFlowWorker WithFooter(bool footer);

        IDialogFlowWorker WithEntrySoundEffect(PhxSoundEffect soundEffect);
    }
}
