#pragma warning disable 1591

namespace Zenvimex.Play.Droid
{
	// The ids that the app's code names by number and that 006's designer files do not hold: they
	// keep their values (Down from the menu and the toolbar goes to the page region, MainView).
	public partial class Resource
	{
		public partial class Id
		{
			// aapt resource value: 0x7f0e0033
			public const int page_region = 2131623987;
		}
	}
}
