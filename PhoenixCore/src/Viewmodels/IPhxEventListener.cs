namespace Phoenix.Core
{
    public partial interface IPhxEventListener
    {
    }
}
