namespace Zenvimex.Core
{
    public class FilterBase
    {
    }
}
