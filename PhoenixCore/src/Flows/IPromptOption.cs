namespace Phoenix.Core
{
    /// <summary>
    /// One choice of a prompt. Index identifies it to the caller; FormattedPrompt, when set, is
    /// shown in place of the plain Prompt text.
    /// </summary>
    public partial interface IPromptOption
    {
        int Index { get; set; }

        string Prompt { get; set; }

        IFormattedText FormattedPrompt { get; set; }

        PromptStyle Style { get; set; }

        bool Selected { get; set; }
    }
}
