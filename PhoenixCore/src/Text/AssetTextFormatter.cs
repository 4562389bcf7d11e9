namespace Phoenix.Core
{
    public class AssetTextFormatter
    {
    }
}
