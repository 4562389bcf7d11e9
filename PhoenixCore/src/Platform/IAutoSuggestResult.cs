namespace Phoenix.Core
{
    /// <summary>
    /// The suggestions a search service offers for partly typed text. The product's result type
    /// carries the suggested terms.
    /// </summary>
    public partial interface IAutoSuggestResult
    {
    }
}
