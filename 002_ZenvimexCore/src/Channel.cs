namespace Zenvimex.Core
{
    public class Channel
    {
    }
}
