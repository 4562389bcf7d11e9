namespace Phoenix.Core
{
    public class UnhandledExceptionWrapperArgs
    {
    }
}
