namespace Phoenix.Core
{
    public partial class AppCopySetter
    {
    }
}
