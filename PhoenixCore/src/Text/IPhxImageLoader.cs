namespace Phoenix.Core
{
    public partial interface IPhxImageLoader
    {
    }
}
