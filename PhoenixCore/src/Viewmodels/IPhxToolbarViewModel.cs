using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// A screen whose view shows a toolbar of menu items (the platform's activities and toolbar
    /// views build their menus from it).
    /// </summary>
    public interface IPhxToolbarViewModel : IPhxViewModel
    {
        List<MenuItem> ToolBarMenuItems { get; }
    }

    public partial class PhxToolbarViewModel : IPhxToolbarViewModel
    {
    }
}
