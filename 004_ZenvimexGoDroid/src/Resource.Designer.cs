#pragma warning disable 1591

namespace Zenvimex.Go.Droid
{
	public partial class Resource
	{
		public partial class Drawable
		{
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}
		}

		public class Font
		{
			// aapt resource value: 0x7f090000
			public const int app_font = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int app_font_regular = 2131296257;
			
			static Font()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Font()
			{
			}
		}
	}

}
#pragma warning restore 1591
