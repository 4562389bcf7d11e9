namespace Phoenix.Core
{
    public interface IPhxDimenResource
    {
    }
}
