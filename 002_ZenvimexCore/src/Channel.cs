namespace Zenvimex.Core
{
    public partial class Channel
    {
    }
}
