namespace Phoenix.Core
{
    public partial class DeepLinkParsingResult
    {
    }
}
