/*
 * A prompt that reports an unsupported device, with its title and message filled from app copy.
 * Both copy ids are registered with the injected setter before one asynchronous apply call routes
 * each returned item by id.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class DeviceUnsupportedViewModel : PromptViewModel
    {
        readonly IAppCopySetter _copySetter;

        public DeviceUnsupportedViewModel(IAppCopySetter copySetter)
        {
            _copySetter = copySetter;
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UNSUPPORTED_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.COPY_UNSUPPORTED_MESSAGE);
            // Title and Message are members inherited through PromptViewModel. Items with other
            // ids are ignored, and each property stays unset until its item arrives.
            _copySetter.ApplyAsync(formatItems =>
            {
                foreach (var formatItem in formatItems)
                {
                    if (formatItem.Id == ZenvimexAppCopy.COPY_UNSUPPORTED_TITLE)
                    {
                        Title = formatItem;
                    }
                    else if (formatItem.Id == ZenvimexAppCopy.COPY_UNSUPPORTED_MESSAGE)
                    {
                        Message = formatItem;
                    }
                }
            });
        }
    }
}
