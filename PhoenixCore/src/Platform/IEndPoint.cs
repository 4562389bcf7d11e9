namespace Phoenix.Core
{
    public partial interface IEndPoint
    {
    }
}
