using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// A message for the user from the server, carried by the start-up config response or by a
    /// push notification, shown as an in-app prompt. A message with a deep link offers to open it.
    /// Each message id is shown at most once per run of the app.
    /// </summary>
    public partial class PushMessage
    {
        /// <summary>
        /// The route of the in-app message screen; apps without it show a plain prompt.
        /// </summary>
        public const string PUSH_MESSAGE_TARGET = "push_message";

        private static readonly object _presentedGate = new object();
        private static readonly HashSet<string> _presentedIds = new HashSet<string>(StringComparer.Ordinal);

        public string Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string ImageId { get; set; }

        /// <summary>
        /// Text of the positive option; "OK" or, with a deep link, "Open" when not given.
        /// </summary>
        public string ButtonText { get; set; }

        public string Deeplink { get; set; }

        /// <summary>
        /// Reads a PushMessage element; each value comes from an attribute or, failing that, a
        /// child element of the same name. A null element gives null.
        /// </summary>
        public PushMessage Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            return new PushMessage
            {
                Id = ReadValue(value, "id"),
                Title = ReadValue(value, "title"),
                Message = ReadValue(value, "message") ?? ReadValue(value, "body"),
                ImageId = ReadValue(value, "imageId"),
                ButtonText = ReadValue(value, "buttonText"),
                Deeplink = ReadValue(value, "deeplink")
            };
        }

        /// <summary>
        /// The message of a notification payload, or null when it has no text.
        /// </summary>
        public static PushMessage FromPayload(IDictionary<string, object> payload)
        {
            if (payload == null)
            {
                return null;
            }

            var message = new PushMessage
            {
                Id = PayloadValue(payload, "id", "messageId"),
                Title = PayloadValue(payload, "title"),
                Message = PayloadValue(payload, "body", "message", "alert"),
                ImageId = PayloadValue(payload, "imageId", "image"),
                ButtonText = PayloadValue(payload, "buttonText"),
                Deeplink = DeeplinkFromPayload(payload)
            };

            return string.IsNullOrEmpty(message.Message) ? null : message;
        }

        /// <summary>
        /// The deep link of a notification payload ("deeplink", "deepLink" or "url"), or null.
        /// </summary>
        public static string DeeplinkFromPayload(IDictionary<string, object> payload)
        {
            return payload == null ? null : PayloadValue(payload, "deeplink", "deepLink", "url");
        }

        /// <summary>
        /// Shows the message unless it has no text or its id was shown before. Choosing the
        /// positive option of a message with a deep link follows the link (once the app's setup is
        /// done).
        /// </summary>
        public async Task PresentIfRequired()
        {
            if (string.IsNullOrWhiteSpace(Message))
            {
                return;
            }

            if (!string.IsNullOrEmpty(Id))
            {
                lock (_presentedGate)
                {
                    if (!_presentedIds.Add(Id))
                    {
                        return;
                    }
                }
            }

            var hasDeeplink = !string.IsNullOrEmpty(Deeplink);
            var options = new List<IPromptOption>
            {
                new PromptOption
                {
                    Index = 0,
                    Prompt = !string.IsNullOrEmpty(ButtonText) ? ButtonText : (hasDeeplink ? "Open" : "OK"),
                    Style = PromptStyle.Positive
                }
            };
            if (hasDeeplink)
            {
                options.Add(new PromptOption { Index = 1, Prompt = "Dismiss", Style = PromptStyle.Dismiss });
            }

            var prompt = Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPromptFlowWorker>().WithOptionList(options);
            prompt.WithTitle(new PhxFormattedText(Title ?? string.Empty));
            prompt.WithMessage(new PhxFormattedText(Message));
            if (!string.IsNullOrEmpty(ImageId))
            {
                prompt.WithImageID(ImageId);
            }
            if (Mvx.Resolve<IPhxNavigationService>().GetNavigableViewModelConfig(PUSH_MESSAGE_TARGET) != null)
            {
                prompt.WithTarget(PUSH_MESSAGE_TARGET);
            }

            var receipt = await prompt.ExecuteAsync();

            if (hasDeeplink && receipt.Success && prompt.SelectedOption != null && prompt.SelectedOption.Index == 0)
            {
                // Before the app's setup is done (a message at start, ahead of the sign-in) the
                // link stays queued, as a link that arrives at start does: the main screen follows
                // it once the user is in.
                var deeplinkService = Mvx.Resolve<IPhxDeeplinkService>();
                if (deeplinkService.QueueDeeplink(Deeplink) && (Mvx.Resolve<IPhxNavigationService>().MainViewModel as IPhxMainViewModel)?.SetupSuccess != false)
                {
                    await deeplinkService.TryToNavigateToDeepLink();
                }
            }
        }

        private static string ReadValue(XElement element, string name)
        {
            var attribute = element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            if (attribute != null && !string.IsNullOrEmpty(attribute.Value))
            {
                return attribute.Value;
            }

            var child = element.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            if (child != null && !string.IsNullOrEmpty(child.Value))
            {
                return child.Value.Trim();
            }
            return null;
        }

        private static string PayloadValue(IDictionary<string, object> payload, params string[] keys)
        {
            foreach (var key in keys)
            {
                object value;
                if (payload.TryGetValue(key, out value) && value != null)
                {
                    var text = value.ToString();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text.Trim();
                    }
                }
            }
            return null;
        }
    }
}
