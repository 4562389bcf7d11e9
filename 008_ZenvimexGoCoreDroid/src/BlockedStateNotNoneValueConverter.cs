/*
 * Turns a content blocked state into a visibility string for binding: "visible" for any blocked
 * state, and "gone" only when the state is None.
 */
using System;
using Android.Views;
using MvvmCross.Platform.Converters;
using System.Globalization;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class BlockedStateNotNoneValueConverter : MvxValueConverter<ContentBlockedState, string>
	{
		protected override string Convert(ContentBlockedState value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return value != ContentBlockedState.None ? "visible" : "gone";
		}
	}

}
