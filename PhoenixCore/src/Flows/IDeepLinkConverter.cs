namespace Phoenix.Core
{
    public interface IDeepLinkConverter
    {
    }
}
