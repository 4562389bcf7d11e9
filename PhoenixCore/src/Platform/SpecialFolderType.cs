namespace Phoenix.Core
{
    public class SpecialFolderType
    {
    }
}
