/*
 * A dialog for choosing a device (IDeviceInfo items) in the "DEVICEFLOW" flow, with a
 * cancel-button caption loaded as app copy. The constructor registers one copy id with the
 * injected setter and then asks it to apply copy asynchronously. The callback writes the matching
 * item into ExitButtonTitle.
 */
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    public class DeviceReplaceViewModel : DialogSelectionViewModel<IDeviceInfo>
    {
        IFormattedText _exitButtonTitle;
        public IFormattedText ExitButtonTitle 
        {
            get
            {
                return _exitButtonTitle;
            }
            set
            {
                // The write goes through the base SetProperty helper rather than assigning the
                // field directly.
                SetProperty(ref _exitButtonTitle, value);
            }
        }
        readonly IAppCopySetter _copySetter;


        public DeviceReplaceViewModel(IAppCopySetter copySetter)
        {
            _copySetter = copySetter;
            _copySetter.RegisterCopy(ZenvimexAppCopy.LOGIN_KICKOFF_LIST_CANCEL);
            // Items with any other id are skipped. ExitButtonTitle stays unset until the callback
            // delivers a match, and if several items match, the last one wins.
            _copySetter.ApplyAsync(formattedItems =>
            {
                foreach (var formattedItem in formattedItems)
                {
                    if (formattedItem.Id == ZenvimexAppCopy.LOGIN_KICKOFF_LIST_CANCEL)
                    {
                        ExitButtonTitle = formattedItem;
                    }
                }
            });
        }

        /// <summary>
        /// Returns a fixed flow name, the same for every instance.
        /// </summary>
        public override string FlowName()
        {
            return "DEVICEFLOW";
        }
    }
}
