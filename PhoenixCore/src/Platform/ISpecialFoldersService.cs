namespace Phoenix.Core
{
    public interface ISpecialFoldersService
    {
    }
}
