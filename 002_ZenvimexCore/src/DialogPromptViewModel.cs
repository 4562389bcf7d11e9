namespace Zenvimex.Core
{
    public partial class DialogPromptViewModel
    {
    }
}
