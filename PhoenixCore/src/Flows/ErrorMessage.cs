namespace Phoenix.Core
{
    public class ErrorMessage
    {
    }
}
