using MvvmCross.Plugins.Messenger;

namespace Phoenix.Core
{
    /// <summary>
    /// Published when the session signs in (NewValue true) or out (NewValue false).
    /// </summary>
    public partial class AuthenticationChangeMessage : MvxMessage
    {
        public AuthenticationChangeMessage(object sender, bool oldValue, bool newValue)
            : base(sender)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public bool OldValue { get; private set; }

        public bool NewValue { get; private set; }
    }
}
