/*
 * Picks the drawable resource id for a content blocked state's badge, used by image bindings: a
 * lock for a needed subscription and a parental control icon for parental controls.
 */
using System;
using Zenvimex.Core;
using Phoenix.Core;
using MvvmCross.Platform.Converters;
using System.Globalization;

namespace Zenvimex.Go.Core.Droid
{
	public class BlockedStateToImageValueConverter : MvxValueConverter<ContentBlockedState, int>
	{
		protected override int Convert(ContentBlockedState value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Any other state, None included, falls through the switch and returns 0.
			int resource = 0;

			switch (value)
			{
				case ContentBlockedState.NotEntitledNeedsSubscription:
					resource = Resource.Drawable.locked;
					break;
				
				case ContentBlockedState.ParentalControls:
					resource = Resource.Drawable.parental_control;
					break;
			}

			return resource;

		}
	}

}
