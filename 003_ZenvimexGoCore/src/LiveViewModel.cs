namespace Zenvimex.Go.Core
{
    public partial class LiveViewModel
    {
    }
}
