/*
 * Exposes an integer index that can be set and that reports changes through an event.
 */
using System;
using Android.Support.V4.View;
using Cirrious.CrossCore.Core;

namespace Phoenix.Platform.Droid
{
	public interface IViewIndex
	{
		event EventHandler<MvxValueEventArgs<int>> IndexChanged;

		void SetIndex(int index, bool user);
	}
}
