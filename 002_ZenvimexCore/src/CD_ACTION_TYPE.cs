namespace Zenvimex.Core
{
    public partial class CD_ACTION_TYPE
    {
    }
}
