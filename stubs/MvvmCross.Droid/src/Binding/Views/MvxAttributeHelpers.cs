// Stand-in for MvvmCross 5 (MvvmCross.Binding.Droid.Views): MvxAttributeHelpers, which reads the
// MvvmCross attributes of a layout element (local:MvxItemTemplate="@layout/item", …).
using Android.Content;
using Android.Util;

namespace MvvmCross.Binding.Droid.Views
{
    public static class MvxAttributeHelpers
    {
        internal const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        /// <summary>The layout id that local:MvxItemTemplate names; 0 when the element has none.</summary>
        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs)
        {
            return attrs == null ? 0 : attrs.GetAttributeResourceValue(AppNamespace, "MvxItemTemplate", 0);
        }

        internal static string ReadString(IAttributeSet attrs, string name)
        {
            return attrs?.GetAttributeValue(AppNamespace, name);
        }
    }
}
