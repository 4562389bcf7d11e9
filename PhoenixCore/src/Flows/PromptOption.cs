namespace Phoenix.Core
{
    public partial class PromptOption
    {
    }

    public partial class PromptOption<T>
    {
    }
}
