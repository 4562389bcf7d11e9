namespace Zenvimex.Go.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            // aapt resource value: 0x7f0b0000
            public static int content_overlaycontainer = 2131427328;

            static Id()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Id()
            {
            }
        }
    }
}
