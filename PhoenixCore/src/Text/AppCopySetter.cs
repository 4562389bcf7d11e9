namespace Phoenix.Core
{
    public class AppCopySetter
    {
    }
}
