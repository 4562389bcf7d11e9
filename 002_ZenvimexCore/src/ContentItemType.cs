namespace Zenvimex.Core
{
    public partial class ContentItemType
    {
    }
}
