/*
 * Empty subclass of the core prompt view model, registered below under the "push_message"
 * navigation key.
 */
namespace Zenvimex.Go.Core
{
    public class PushMessageViewModel : Zenvimex.Core.PromptViewModel
    {
        public PushMessageViewModel()
        {
        }
    }
}
