using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// An application error, published through the messenger so the lifecycle manager can report
    /// and show it, or handed to the application error flow.
    /// </summary>
    public partial class ErrorMessage : MvxMessage
    {
        /// <param name="sender">Who raised the error.</param>
        /// <param name="category">The error's category.</param>
        /// <param name="errorCode">The code to report and to look the error's copy up by.</param>
        /// <param name="errorMsg">Text to show when no copy exists for the code.</param>
        /// <param name="context">Where the error happened, for analytics.</param>
        public ErrorMessage(object sender, ErrorCategoryConstants category, string errorCode, string errorMsg = null, string context = null)
            : base(sender)
        {
            Category = category;
            ErrorCode = errorCode;
            ErrorMsg = errorMsg;
            Context = context;
        }

        public ErrorCategoryConstants Category { get; private set; }

        public string ErrorCode { get; private set; }

        public string ErrorMsg { get; private set; }

        public string Context { get; private set; }
    }
}
