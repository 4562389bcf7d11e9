namespace Zenvimex.Core
{
    public partial class FilterBase
    {
    }
}
