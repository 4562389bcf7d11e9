namespace Phoenix.Core
{
    public interface IResult
    {
    }
}
