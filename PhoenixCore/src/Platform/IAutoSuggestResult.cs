namespace Phoenix.Core
{
    public interface IAutoSuggestResult
    {
    }
}
