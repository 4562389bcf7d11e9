namespace Zenvimex.Core
{
    public partial class AdPod
    {
    }
}
