namespace Phoenix.Core
{
    public partial class ErrorMessage
    {
    }
}
