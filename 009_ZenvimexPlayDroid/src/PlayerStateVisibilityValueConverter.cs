/*
 * Binding converter that maps player state to a visibility keyword: "gone" while Playing or
 * Loading, and "visible" for every other state.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platform.Converters;
using Phoenix.Core;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
    public class PlayerStateVisibilityValueConverter : MvxValueConverter<PlayerControlState, string>
    {
        protected override string Convert(PlayerControlState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value == PlayerControlState.Playing || value == PlayerControlState.Loading)
            {
                return "gone";
            }
            return "visible";
        }
    }
}
