namespace Phoenix.Core
{
    public partial interface IPhxColorResource
    {
    }
}
