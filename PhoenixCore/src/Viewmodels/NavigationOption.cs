using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Buttons a prompt's navigation bar can offer; combined as flags.
    /// </summary>
    [Flags]
    public enum NavigationOption
    {
        None = 0,
        ShowExitButton = 1,
        ShowReturnToContentButton = 2,
    }
}
