namespace Phoenix.Core
{
    /// <summary>
    /// How a prompt option is drawn.
    /// </summary>
    public enum PromptStyle
    {
        Default,
        Normal,
        Positive,
        Negative,
        Accept,
        Cancel,
        Dismiss,
        Escape,
        Important,
        Alert,
        Recommended,
        Watch
    }
}
