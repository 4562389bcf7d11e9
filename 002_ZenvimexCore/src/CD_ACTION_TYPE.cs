namespace Zenvimex.Core
{
    public class CD_ACTION_TYPE
    {
    }
}
