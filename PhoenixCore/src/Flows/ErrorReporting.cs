namespace Phoenix.Core
{
    public class ErrorReporting
    {
    }
}
