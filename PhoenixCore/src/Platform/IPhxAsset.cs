namespace Phoenix.Core
{
    public partial interface IPhxAsset
    {
    }
}
