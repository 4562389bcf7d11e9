namespace Phoenix.Core
{
    public partial interface ISpecialFoldersService
    {
    }
}
