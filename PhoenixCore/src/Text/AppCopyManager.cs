namespace Phoenix.Core
{
    public partial class AppCopyManager
    {
    }
}
