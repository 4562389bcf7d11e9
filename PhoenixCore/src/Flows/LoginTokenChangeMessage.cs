using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Published when the session's login token changes: set on sign-in, replaced on renewal,
    /// cleared on sign-out.
    /// </summary>
    public partial class LoginTokenChangeMessage : MvxMessage
    {
        public LoginTokenChangeMessage(object sender, string oldValue, string newValue)
            : base(sender)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string OldValue { get; private set; }

        public string NewValue { get; private set; }
    }
}
