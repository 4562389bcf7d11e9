namespace Zenvimex.Core
{
    /// <summary>
    /// Values of the content discovery "dOpt" query option: the comma-separated data sets a query
    /// asks for.
    /// </summary>
    public class ZenvimexQueryDOptKeyPair
    {
        public const string RECOMMENDATION_METADATA = "recommendation,metadata";
        public const string RECOMMENDATION_METADATA_INCLUDE_ASSETS = "recommendation,metadata,assets";
        public const string MIDDLEWARE_RECOMMENDATION_METADATA = "middleware,recommendation,metadata";
        public const string MIDDLEWARE_RECOMMENDATION_METADATA_PACKAGE = "middleware,recommendation,metadata,package";
        public const string MIDDLEWARE_RECOMMENDATION_METADATA_PACKAGE_SELECT = "middleware,recommendation,metadata,packageSelect";
    }
}
