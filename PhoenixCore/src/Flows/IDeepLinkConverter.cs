namespace Phoenix.Core
{
    public partial interface IDeepLinkConverter
    {
    }
}
