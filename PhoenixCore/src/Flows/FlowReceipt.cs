using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The receipt a flow returns. Appending a sub-flow's receipt only records it; Success,
    /// ErrorCode and ErrorMessage stay what this flow sets.
    /// </summary>
    public partial class FlowReceipt : IFlowReceipt
    {
        private readonly List<IFlowReceipt> _receipts = new List<IFlowReceipt>();
        private readonly object _receiptsGate = new object();

        /// <summary>
        /// A receipt that starts successful.
        /// </summary>
        public FlowReceipt(string identifier) : this(identifier, true)
        {
        }

        public FlowReceipt(string identifier, bool success)
        {
            Identifier = identifier;
            Success = success;
            AllowRetry = true;
        }

        public string Identifier { get; private set; }

        public bool Success { get; set; }

        public bool AllowRetry { get; set; }

        public string ErrorCode { get; set; }

        public IFormattedText ErrorMessage { get; set; }

        public string Extra { get; set; }

        public bool TimedOut { get; set; }

        public bool Finalized { get; set; }

        /// <summary>
        /// The appended receipts in the order they were appended.
        /// </summary>
        public IReadOnlyList<IFlowReceipt> Receipts
        {
            get
            {
                lock (_receiptsGate)
                {
                    return _receipts.ToArray();
                }
            }
        }

        /// <summary>
        /// Null receipts are ignored.
        /// </summary>
        public void AppendReceipt(IFlowReceipt receipt)
        {
            if (receipt == null)
            {
                return;
            }

            lock (_receiptsGate)
            {
                _receipts.Add(receipt);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}{2}", Identifier, Success ? "success" : "failure",
                string.IsNullOrEmpty(ErrorCode) ? string.Empty : " (" + ErrorCode + ")");
        }
    }
}
