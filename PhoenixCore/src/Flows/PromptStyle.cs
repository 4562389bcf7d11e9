namespace Phoenix.Core
{
    public enum PromptStyle
    {
    }
}
