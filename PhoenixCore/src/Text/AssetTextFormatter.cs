namespace Phoenix.Core
{
    public partial class AssetTextFormatter
    {
    }
}
