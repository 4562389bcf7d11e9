namespace Phoenix.Core
{
    public partial class UnhandledExceptionWrapperArgs
    {
    }
}
