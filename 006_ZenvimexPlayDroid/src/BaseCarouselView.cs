/*
 * Defines two integer-valued numbering schemes, one for the kind of carousel and one for the kind
 * of item view shown inside it.
 */
using Android.Support.V7.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Content;
using Android.Util;
using Java.Lang;
using Android.Views;
using Cirrious.MvvmCross.Binding.Attributes;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
	/// <summary>
	/// Empty and Generic take 0 and 1, so each image layout here sits two above its same-named item
	/// value; for example, PortraitImage is 6 here but 4 in CarouselItemViewType.
	/// </summary>
	public enum CarouselViewType
	{
		Empty = 0,
		Generic = 1,
		LandscapeImage 
			= 2,
		LandscapeImageDetail 
			= 3,
		LandscapeImageDurationDetail
			= 4,
		LandscapeImageInlineDurationDetail
			= 5,
		PortraitImage
			= 6,
		PortraitImageDetail
			= 7,
		PortraitImageDurationDetail
			= 8,
		Custom= 9
	}

	/// <summary>
	/// Header, IconTitle, the two see-all kinds, Recommendation and
	/// DynamicLandscapeImageDurationDetail have no CarouselViewType counterpart.
	/// </summary>
	public enum CarouselItemViewType
	{
		LandscapeImage = 0,
		LandscapeImageDetail = 1,
		LandscapeImageDurationDetail = 2,
		LandscapeImageInlineDurationDetail = 3,
		PortraitImage = 4,
		PortraitImageDetail = 5,
		PortraitImageDurationDetail = 6,
		Header = 7,
		IconTitle = 8,
		LandscapeDetailSeeAll = 9,
		PortraitDetailSeeAll = 10,
		Recommendation = 11,
		DynamicLandscapeImageDurationDetail = 12
	}
}
