namespace Phoenix.Core
{
    public partial interface IPromptOption
    {
    }
}
