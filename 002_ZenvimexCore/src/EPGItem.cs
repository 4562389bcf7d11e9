namespace Zenvimex.Core
{
    public class EPGItem
    {
    }
}
