namespace Zenvimex.Core
{
    public class AdPod
    {
    }
}
