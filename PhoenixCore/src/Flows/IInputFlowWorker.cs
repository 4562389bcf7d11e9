using System;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Asks the user to type a value. An optional validator checks each entry; its receipt's
    /// Extra is handed back in the flow's receipt, and a failed receipt's ErrorMessage is shown
    /// while the user tries again.
    /// </summary>
    public partial interface IInputFlowWorker : IDialogFlowWorker
    {
        /// <summary>
        /// The accepted entry, once the flow succeeded.
        /// </summary>
        string CapturedInput { get; }

        IInputFlowWorker WithInputType(InputType inputType);

        IInputFlowWorker WithInputValidator(Func<string, TaskCompletionSource<IFlowReceipt>> validator);
    }
}
