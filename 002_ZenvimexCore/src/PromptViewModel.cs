/*
 * A dialog-selection view model over IPromptOption that also acts as a child page. It holds two
 * tri-state overrides for showing the back and close buttons.
 */
using Phoenix.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    public class PromptViewModel:DialogSelectionViewModel<IPromptOption> , IPhxChildPageViewModel
    {
        TriStateBool _overrideShowBackButton;
        public TriStateBool OverrideShowBackButton 
        {
            get
            {
                return _overrideShowBackButton;
            }
            set
            {
                // Unlike ExitButtonTitle, both override setters assign the field directly and do
                // not call SetProperty.
                _overrideShowBackButton = value;
            }
        }
        TriStateBool _overrideShowCloseButton;
        public TriStateBool OverrideShowCloseButton
        {
            get
            {
                return _overrideShowCloseButton;
            }
            set
            {
                _overrideShowCloseButton = value;
            }
        }
    }
}
