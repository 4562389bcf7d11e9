/*
 * Enumerations for IQ lists, content, icons and operations. IQIconType.NONE means no icon, and
 * IQOperation is the value IZenvimexIQFlowWorker.WithOperation takes.
 */
using Phoenix.Core;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Zenvimex.API.Pill;
using SQLite.Net.Interop;
using SQLite.Net.Async;
using Zenvimex.Core.Services.IQ;

namespace Zenvimex.Core
{
    public enum IQListType
    {
        DEVICE,
        ACTIONS
    }

    public enum IQContentType
    {
        DEVICE,
        ACTION
    }
    public enum IQIconType
    {
        RECORD,
        CHANGE_CHANNEL,
        NONE
    }

    public enum IQOperation
    {
        RECORD,
        CHANNEL_CHANGE
    }
}
