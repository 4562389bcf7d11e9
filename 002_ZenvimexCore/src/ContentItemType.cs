namespace Zenvimex.Core
{
    public class ContentItemType
    {
    }
}
