namespace Phoenix.Core
{
    public interface IPromptOption
    {
    }
}
