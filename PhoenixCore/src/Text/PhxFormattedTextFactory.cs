namespace Phoenix.Core
{
    public partial class PhxFormattedTextFactory
    {
    }
}
