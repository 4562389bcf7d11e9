namespace Zenvimex.Core
{
    public class PlayerSnapshot
    {
    }
}
