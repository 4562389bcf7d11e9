namespace Zenvimex.Core
{
    public partial class PlayerSnapshot
    {
    }
}
