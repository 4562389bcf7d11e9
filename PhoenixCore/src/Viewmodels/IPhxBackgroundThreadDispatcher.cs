namespace Phoenix.Core
{
    public partial interface IPhxBackgroundThreadDispatcher
    {
    }
}
