namespace Phoenix.Core
{
    public partial class PhxFormattedText
    {
    }
}
