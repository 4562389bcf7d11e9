namespace Phoenix.Core
{
    public partial class ErrorReporting
    {
    }
}
