using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// UNKNOWN is the zero value, so an unset input reads as unknown.
  /// </summary>
  public enum NavigationInput
  {
    UNKNOWN,
    BACK,
    OK,
    UP,
    DOWN,
    ENTER,
    LEFT,
    RIGHT,
    FF,
    RW,
    UP_DOWN,
  }

  public interface IDiscreteNavigationController
  {
    /// <summary>
    /// Both return true when the input was handled.
    /// </summary>
    bool HandleKeyEvent(KeyEvent e);
    bool HandleInput(NavigationInput input);
  }
}
