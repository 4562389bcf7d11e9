namespace Phoenix.Core
{
    public class AppCopyManager
    {
    }
}
