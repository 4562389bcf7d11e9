using System;

namespace Phoenix.Core
{
    /// <summary>
    /// How a view model is presented. Criteria and NoHistoryNoBreadcrumb are modifiers combined
    /// with one of the others.
    /// </summary>
    [Flags]
    public enum PhxNavigationPresentationType
    {
        Unknown = 0,
        Page = 1 << 0,
        Push = 1 << 1,
        Tab = 1 << 2,
        Modal = 1 << 3,
        FullScreenModal = 1 << 4,
        OverlayPage = 1 << 5,
        Sheet = 1 << 6,
        Popover = 1 << 7,
        Detail = 1 << 8,
        BackwardReplace = 1 << 9,
        Presentation = 1 << 10,
        MasterDetail = 1 << 11,
        MasterDetailSingle = 1 << 12,
        MasterDetailRight = 1 << 13,
        MasterDetailOverride = 1 << 14,
        Floating = 1 << 15,
        AppKill = 1 << 16,
        NoHistoryNoBreadcrumb = 1 << 20,
        Criteria = 1 << 21,
    }
}
