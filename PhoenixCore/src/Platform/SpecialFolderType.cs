namespace Phoenix.Core
{
    public partial class SpecialFolderType
    {
    }
}
