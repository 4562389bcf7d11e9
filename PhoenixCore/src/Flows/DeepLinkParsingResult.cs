namespace Phoenix.Core
{
    public class DeepLinkParsingResult
    {
    }
}
