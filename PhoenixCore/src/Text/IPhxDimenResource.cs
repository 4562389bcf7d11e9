namespace Phoenix.Core
{
    public partial interface IPhxDimenResource
    {
    }
}
