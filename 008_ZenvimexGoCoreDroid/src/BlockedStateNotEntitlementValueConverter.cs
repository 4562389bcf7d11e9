/*
 * Turns a content blocked state into a visibility string for binding: "gone" only when a
 * subscription is needed, and "visible" for every other state.
 */
using System;
using Android.Views;
using MvvmCross.Platform.Converters;
using System.Globalization;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class BlockedStateNotEntitlementValueConverter : MvxValueConverter<ContentBlockedState, string>
	{
		protected override string Convert(ContentBlockedState value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return value != ContentBlockedState.NotEntitledNeedsSubscription ? "visible" : "gone";
		}
	}

}
