namespace Phoenix.Core
{
    public partial interface IPhxMainThreadDispatcher
    {
    }
}
