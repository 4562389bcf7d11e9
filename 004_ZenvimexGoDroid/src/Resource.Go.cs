/*
 * Layout resource ids; the static constructor asks the runtime to refresh id values before a field
 * is first read.
 */
namespace Zenvimex.Go.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            // aapt resource value: 0x7f030000
            public static int content_overlaycontainer = 2130903040;

            static Layout()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout()
            {
            }
        }
    }
}
