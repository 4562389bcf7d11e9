using Android.App;
using Android.Views;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The remote's digit keys in a PIN dialog: each typed into the view model's PIN.
    /// </summary>
    public static class PinDigitKeys
    {
        public static void TypeDigitsInto(this Dialog dialog, PinViewModel viewModel)
        {
            dialog.KeyPress += (sender, e) =>
            {
                e.Handled = e.KeyCode >= Keycode.Num0 && e.KeyCode <= Keycode.Num9;
                if (e.Handled && e.Event.Action == KeyEventActions.Up)
                {
                    viewModel.DigitCommand.Execute(((int)(e.KeyCode - Keycode.Num0)).ToString());
                }
            };
        }
    }
}
