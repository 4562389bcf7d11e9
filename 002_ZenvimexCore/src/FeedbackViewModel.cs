/*
 * The constructor takes the account email as the starting value and registers the page's copy ids.
 * Initialize then refreshes the copy and fills in the title and the placeholder texts. The Email
 * and Feedback setters make the send command recheck whether it can run, so the send button
 * follows the user's typing. Running the command sends the feedback on a background task and then
 * shows a success or failure prompt through the prompt flow worker.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// The feedback page: the user's email (the account's to start with) and message, sent to the
    /// headend's mailer with the login token. A prompt tells whether it went; the message is
    /// cleared once sent and kept for another try when not. Sending needs a message and an email
    /// address.
    /// </summary>
    public partial class FeedbackViewModel : PhxViewModel
    {
        protected readonly IAppCopySetter _copySetter;
        protected readonly IZenvimexAuthenticationSession _authSession;
        protected readonly IZenvimexAPIService _apiService;
        protected readonly IFlowFactory _flowFactory;
        /// <summary>
        /// The command's check and the send both read these backing fields directly. Writing to the
        /// fields instead of the properties skips the can-execute refresh.
        /// </summary>
        protected string _email;
        protected string _feedback;

        IFormattedText _title;
        IFormattedText _promptMessage;
        IFormattedText _sendButtonTitle;
        IFormattedText _emailPlaceholderText;
        IFormattedText _messagePlaceholderText;
        MvxCommand _sendFeedbackCommand;

        public FeedbackViewModel(IAppCopySetter copySetter, IZenvimexAuthenticationSession authSession, IZenvimexAPIService apiService, IFlowFactory flowFactory)
        {
            _copySetter = copySetter;
            _authSession = authSession;
            _apiService = apiService;
            _flowFactory = flowFactory;
            _email = authSession.Email;

            // These ids are registered before Initialize calls RefreshCopyAsync, so the GetCopy
            // calls there can read them.
            _copySetter.RegisterCopy(ZenvimexAppCopy.FEEDBACK_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.FEEDBACK_LONG_PROMPT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.FEEDBACK_SEND_BUTTON_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.FEEDBACK_EMAIL_PLACEHOLDER_TEXT);
            _copySetter.RegisterCopy(ZenvimexAppCopy.FEEDBACK_MESSAGE_PLACEHOLDER_TEXT);
        }

        public string Email
        {
            get { return _email; }
            set
            {
                SetProperty(ref _email, value);
                // Without this call a bound button would keep its old enabled state after the
                // email changes.
                SendFeedbackCommand.RaiseCanExecuteChanged();
            }
        }

        public string Feedback
        {
            get { return _feedback; }
            set
            {
                SetProperty(ref _feedback, value);
                SendFeedbackCommand.RaiseCanExecuteChanged();
            }
        }

        public IFormattedText Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public IFormattedText PromptMessage
        {
            get { return _promptMessage; }
            set { SetProperty(ref _promptMessage, value); }
        }

        public IFormattedText SendButtonTitle
        {
            get { return _sendButtonTitle; }
            set { SetProperty(ref _sendButtonTitle, value); }
        }

        public IFormattedText EmailPlaceholderText
        {
            get { return _emailPlaceholderText; }
            set { SetProperty(ref _emailPlaceholderText, value); }
        }

        public IFormattedText MessagePlaceholderText
        {
            get { return _messagePlaceholderText; }
            set { SetProperty(ref _messagePlaceholderText, value); }
        }

        public MvxCommand SendFeedbackCommand
        {
            get
            {
                // Created once, on first use. The execute delegate starts the background task
                // without awaiting it. The can-execute check needs non-blank feedback and a
                // non-blank email that contains "@": "a@b" passes, while "ab" or "   " do not.
                return _sendFeedbackCommand ?? (_sendFeedbackCommand = new MvxCommand(
                    () => PhxTask.RunOnBackground(SendFeedbackCommandExecute),
                    () => !string.IsNullOrWhiteSpace(_feedback) && !string.IsNullOrWhiteSpace(_email) && _email.Contains("@")));
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            await _copySetter.RefreshCopyAsync();
            Title = _copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_TITLE);
            // The navigation bar shows the plain string value of the formatted title.
            NavigationTitle = Title.StringValue;
            PromptMessage = _copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_LONG_PROMPT_MESSAGE);
            SendButtonTitle = _copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_SEND_BUTTON_TITLE);
            EmailPlaceholderText = _copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_EMAIL_PLACEHOLDER_TEXT);
            MessagePlaceholderText = _copySetter.GetCopy(ZenvimexAppCopy.FEEDBACK_MESSAGE_PLACEHOLDER_TEXT);
        }

        protected virtual async Task SendFeedbackCommandExecute()
        {
            var sent = await _apiService.SendFeedbackAsync(_email, _feedback, _authSession.LoginToken);
            // The prompt is awaited before anything is cleared, so the message stays in the field
            // while the result is shown.
            await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                .WithTitle(_copySetter.GetCopy(sent ? ZenvimexAppCopy.FEEDBACK_SUCCESS_TITLE : ZenvimexAppCopy.FEEDBACK_FAILED_TITLE))
                .WithMessage(_copySetter.GetCopy(sent ? ZenvimexAppCopy.COPY_FEEDBACK_SENT : ZenvimexAppCopy.COPY_FEEDBACK_FAILED))
                .WithNavigationContext(NavigationContext)
                .ExecuteAsync();
            if (sent)
            {
                // Set through the property rather than the field, so the send command is disabled
                // again once the message is empty.
                Feedback = "";
            }
        }
    }
}
