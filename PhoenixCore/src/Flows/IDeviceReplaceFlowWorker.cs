using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// Lets the user pick one of the registered devices to replace; the pick is in SelectedDevice.
    /// </summary>
    public partial interface IDeviceReplaceFlowWorker : IDialogFlowWorker
    {
        IDeviceInfo SelectedDevice { get; }

        IDeviceReplaceFlowWorker WithDeviceList(List<IDeviceInfo> devices);

        IDeviceReplaceFlowWorker WithSelectionLock(bool selectionLock);
    }
}
