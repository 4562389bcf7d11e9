namespace Zenvimex.Core
{
    public partial class FeedbackViewModel
    {
    }
}
