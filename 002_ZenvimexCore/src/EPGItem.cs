namespace Zenvimex.Core
{
    public partial class EPGItem
    {
    }
}
