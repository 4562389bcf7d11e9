namespace Phoenix.Core
{
    public partial class PhxImageStyle : Theme.IPhxImageStyle
    {
    }
}
