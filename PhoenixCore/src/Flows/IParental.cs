namespace Phoenix.Core
{
    public partial interface IParental
    {
    }
}
