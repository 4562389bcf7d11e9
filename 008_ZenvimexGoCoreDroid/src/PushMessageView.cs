/*
 * Presents push messages through the shared image selection prompt view unchanged.
 */
using Android.OS;
using Zenvimex.Core;
using Square.Picasso;

namespace Zenvimex.Go.Core.Droid
{
    public class PushMessageView : BaseImageSelectionPromptView<PushMessageViewModel>
    {
    }
}
