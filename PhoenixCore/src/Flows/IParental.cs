namespace Phoenix.Core
{
    public interface IParental
    {
    }
}
