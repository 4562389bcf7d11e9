namespace Zenvimex.Core
{
    /// <summary>
    /// For showing popup messages
    /// </summary>
    public class PopupPromptViewModel : PromptViewModel
    {
        public PopupPromptViewModel()
        {
        }
    }
}
