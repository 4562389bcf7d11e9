using System;

namespace Zenvimex.Play.Droid
{  
  /// <summary>
  /// Values are single bits so elements can be combined, e.g. Menu | Controls = 0x9.
  /// </summary>
  [Flags]
  public enum NavigationElements
  {
    None = 0,
    Menu = 0x1,
    SurfScan = 0x2,
    Synopsis = 0x4,
    Controls = 0x8,
  }

  public interface IGlobalNavigationController
  {
    void AddChainedNavigationController(IDiscreteNavigationController controller);
    void ClearChainedNavigationController();
    void OnPause();
    void OnResume();
    /// <summary>
    /// Target ids are menu item ids; views that set none pass -1.
    /// </summary>
    void FocusOn(int targetId);
    bool NavigationVisible { get; }
    void HideNavigation();
    void ShowNavigation();
    void FocusNavigation();
  }
}
