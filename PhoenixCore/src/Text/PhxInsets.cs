namespace Phoenix.Core.Theme.Styles
{
    public class PhxInsets
    {
    }
}
