namespace Zenvimex.Core
{
    public partial class PlayerWindowedStateRequest
    {
    }
}
