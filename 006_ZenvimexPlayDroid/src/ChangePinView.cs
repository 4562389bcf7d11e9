/*
 * Hosts the change-PIN dialog and the converters its layout binds to the PIN flow state. The
 * dialog is windowed rather than fullscreen, has a transparent background, and inflates its layout
 * through the base dialog helper. The pin pad shows while the state is Enter or Confirm. The
 * message shows, and takes focus, once the state is Success or Mismatch, so the pad and the
 * message never appear together.
 */
using System;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Square.Picasso;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class ChangePinView : BaseDialogFragment<ChangePinViewModel>
    {
        protected override bool Fullscreen
        {
            get { return false; }
        }

        protected override bool Transparent
        {
            get { return true; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.dialog_change_pin);
        }
    }

    /// <summary>
    /// Every state other than Enter and Confirm hides the pad.
    /// </summary>
    public class PinStatePinPadVisibilityValueConverter : MvxValueConverter<PinFlowState, string>
    {
        protected override string Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return value == PinFlowState.Enter || value == PinFlowState.Confirm ? "visible" : "gone";
        }
    }

    public class PinStateMessageVisibilityValueConverter : MvxValueConverter<PinFlowState, string>
    {
        protected override string Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return value == PinFlowState.Success || value == PinFlowState.Mismatch ? "visible" : "gone";
        }
    }

    /// <summary>
    /// Returns true in the same two states that make the message visible, so focus moves to the
    /// message as it appears.
    /// </summary>
    public class PinStateFocusValueConverter : MvxValueConverter<PinFlowState, bool>
    {
        protected override bool Convert(PinFlowState value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return value == PinFlowState.Success || value == PinFlowState.Mismatch ? true : false;
        }
    }

}
