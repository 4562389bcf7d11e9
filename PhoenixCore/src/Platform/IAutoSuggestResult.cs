namespace Phoenix.Core
{
    public partial interface IAutoSuggestResult
    {
    }
}
