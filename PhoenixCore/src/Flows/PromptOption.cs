namespace Phoenix.Core
{
    public class PromptOption
    {
    }

    public class PromptOption<T>
    {
    }
}
