using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The outcome of a flow: success, why it failed, and the receipts of the flows it ran.
    /// </summary>
    public partial interface IFlowReceipt
    {
        /// <summary>
        /// The name of the flow that wrote the receipt, for example "APPSETUPFLOW".
        /// </summary>
        string Identifier { get; }

        bool Success { get; set; }

        /// <summary>
        /// False tells the caller not to run the flow again after a failure.
        /// </summary>
        bool AllowRetry { get; set; }

        string ErrorCode { get; set; }

        IFormattedText ErrorMessage { get; set; }

        /// <summary>
        /// Free data a flow hands back to its caller, for example validated input as JSON.
        /// </summary>
        string Extra { get; set; }

        /// <summary>
        /// Set when the flow gave up waiting for an answer.
        /// </summary>
        bool TimedOut { get; set; }

        /// <summary>
        /// Set when the screen behind the flow already closed itself.
        /// </summary>
        bool Finalized { get; set; }

        IReadOnlyList<IFlowReceipt> Receipts { get; }

        void AppendReceipt(IFlowReceipt receipt);
    }
}
