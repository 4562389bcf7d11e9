namespace Phoenix.Core
{
    public partial interface IResult
    {
    }
}
