/*
 * Maps a player control state to a visibility string: "gone" for Play and None, and "visible" for
 * every other state such as Pause, Live, Seek or Skip.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using System;

using Zenvimex.Core;
using Zenvimex.Play.Core;

namespace Zenvimex.Play.Droid
{
    public class PlayerStateVisibilityValueConverter : MvxValueConverter<PlayerControlState, string>
    {
        protected override string Convert(PlayerControlState value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == PlayerControlState.Play || value == PlayerControlState.None)
            {
                return "gone";
            }

            return "visible";
        }
    }
}
