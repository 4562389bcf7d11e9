namespace Phoenix.Core
{
    /// <summary>
    /// What a deep link converted to: the route to navigate to, and an error when no rule
    /// matched or the matching rule lacked a required value.
    /// </summary>
    public partial class DeepLinkParsingResult
    {
        public string parsedValue { get; set; }

        public ErrorMessage errorMessage { get; set; }
    }
}
