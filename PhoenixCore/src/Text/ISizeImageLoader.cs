namespace Phoenix.Core
{
    public partial interface ISizeImageLoader
    {
    }
}
