namespace Phoenix.Core
{
    public partial interface IPhxBehaviours
    {
    }
}
