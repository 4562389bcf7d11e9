namespace Zenvimex.Core
{
    public class PlayerWindowedStateRequest
    {
    }
}
