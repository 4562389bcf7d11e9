namespace Phoenix.Core.Theme.Styles
{
    public partial class PhxSwitchStyle
    {
    }
}
