/*
 * Starts the real core app for flow tests with a cut-down set of services, where HTTP is answered
 * from a table and shown screens are handed to a callback. Start fills the container and runs
 * Initialize, so Top and SignIn only work after it. TestHeadend records every request path and
 * answers by the first table key the path ends with. SignIn seeds the stored login settings with
 * the same token, account and username that TestHeadend.SignIn returns, then renews the sign-in
 * through that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// The app as the flow tests start it: ZenvimexCoreApp's own Initialize, with the core
    /// services cut down to those the flows use (the rest need platform parts the tests lack),
    /// the "pin" screen registered as the Go app does, and HTTP answered by a <see cref="TestHeadend"/>.
    /// </summary>
    public class FlowApp : ZenvimexCoreApp
    {
        public static FlowApp Start(TestHeadend headend = null)
        {
            CoreHost.Reset();
            Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
            // A null headend gets a fresh TestHeadend holding only the two default answers; pass
            // your own to add answers or read Requests afterwards.
            Mvx.RegisterSingleton<IHttpClientFactory>(headend ?? new TestHeadend());
            // The dispatcher starts with no Shown callback, so anything shown before one is set
            // (for example by PinScreen.NextShown) goes unseen.
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new ShownViewModels());
            var app = new FlowApp();
            app.Initialize();
            return app;
        }

        /// <summary>The screen the navigation service has on top.</summary>
        public static T Top<T>() where T : class
        {
            // Gives null when nothing is on top or the top screen is not a T.
            return Mvx.Resolve<IPhxNavigationService>().CurrentTopViewModel as T;
        }

        /// <summary>
        /// Signs in as the app does at start: the stored sign-in is restored, then renewed with the
        /// headend, whose answer (see <see cref="TestHeadend.SignIn"/>) brings the account data.
        /// </summary>
        public static IZenvimexAuthenticationSession SignIn()
        {
            var settings = Mvx.Resolve<IZenvimexLoginSettings>();
            // These values make Restore find a previous sign-in, and they match what the headend's
            // renewal answer sends back.
            settings.WasLoggedIn = true;
            settings.LoginToken = "token-1";
            settings.AccountId = "account-1";
            settings.Username = "anna";
            var session = Mvx.Resolve<IZenvimexAuthenticationSession>();
            session.Restore();
            // Blocks on the async renewal so tests can call SignIn synchronously.
            var renewed = session.LoginRenew(false, false).GetAwaiter().GetResult();
            if (!renewed.Success)
            {
                // The error code goes into the exception so a test stops at sign-in instead of
                // failing later for no visible reason.
                throw new InvalidOperationException("Sign-in failed: " + renewed.ErrorCode);
            }
            return session;
        }

        protected override void InitializeAppLocation()
        {
            // The handler matches by path ending, so this host and path only prefix the request
            // paths and do not affect which answer is chosen.
            Mvx.RegisterSingleton<IEndPoint>(new BaseEndPoint { Host = "headend.test/", Path = "go/" });
            Mvx.RegisterType<IMD5Hasher, MD5Hasher>();
            Mvx.RegisterType<ISHA1Hasher, SHA1Hasher>();
        }

        protected override void InitializeCoreServices()
        {
            Mvx.RegisterType<IPhxSoundEffectResolver, PhxSoundEffectResolver>();
            Mvx.ConstructAndRegisterSingleton<IPhxSoundEffectPlayer, PhxSoundEffectPlayer>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexLoginSettings, ZenvimexLoginSettings>();
            Mvx.LazyConstructAndRegisterSingleton<IUserCatalogContextStore, ZenvimexUserCatalogContextStore>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationProviderFactory, Zenvimex.Core.Authentication.ZenvimexAuthenticationProviderFactory>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexGoAuthenticationProvider, ZenvimexGoAuthenticationProvider>();
            Mvx.LazyConstructAndRegisterSingleton<IElteraTBOXAuthenticationProvider, ZenvimexTBOXAuthenticationProvider>();
            Mvx.LazyConstructAndRegisterSingleton<IZenvimexAuthenticationSession, Zenvimex.Core.Authentication.ZenvimexAuthenticationSession>();
            // Constructed at once (not lazily) because the next line resolves it to register the
            // same instance as IAppHeadendService; the API service pair below works the same way.
            Mvx.ConstructAndRegisterSingleton<IZenvimexAPIFactory, ZenvimexHeadendService>();
            Mvx.RegisterSingleton<IAppHeadendService>(Mvx.Resolve<IZenvimexAPIFactory>());
            Mvx.ConstructAndRegisterSingleton<IZenvimexAPIService, ZenvimexAPIService>();
            Mvx.RegisterSingleton<IAPIService>(Mvx.Resolve<IZenvimexAPIService>());
        }

        /// <summary>
        /// Left empty, so content discovery is never set up in these tests.
        /// </summary>
        protected override void InitialiseContentDiscovery()
        {
        }

        protected override void InitializeViewModelNavigation()
        {
            // The pin screen opens modally on its own "pin_deck" with a deck back stack.
            Mvx.Resolve<IPhxNavigationService>().AddNavigableViewModel("pin", new PhxNavigableViewModelConfig
            {
                Type = typeof(PinViewModel),
                DefaultPresentationType = PhxNavigationPresentationType.Modal,
                Decks = new List<string> { "pin_deck" },
                DeckBackStack = true
            });
        }

        /// <summary>Plays the presenter: nothing is drawn; each view model shown is handed to Shown.</summary>
        public class ShownViewModels : IMvxViewDispatcher
        {
            public Action<IMvxViewModel> Shown { get; set; }

            public bool ShowViewModel(MvxViewModelRequest request)
            {
                // Only instance requests carry a view model; requests by type still return true
                // but are never reported.
                var instance = (request as MvxViewModelInstanceRequest)?.ViewModelInstance;
                if (instance != null)
                {
                    Shown?.Invoke(instance);
                }
                return true;
            }

            public bool ChangePresentation(MvxPresentationHint hint)
            {
                return true;
            }

            /// <summary>
            /// Runs the action inline on the caller's thread; maskExceptions is ignored, so
            /// exceptions reach the caller.
            /// </summary>
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
            {
                action();
                return true;
            }
        }
    }

    /// <summary>
    /// Answers the app's HTTP requests from a table of path endings (the formats of
    /// stubs/Headend); a request that no entry answers fails as if the headend could not be reached.
    /// </summary>
    public class TestHeadend : IHttpClientFactory
    {
        /// <summary>The setup bundle: a paid and a free channel, short PIN prompt timeouts.</summary>
        public const string Setup =
            "<setup><pinMessagePromptTimeout>100</pinMessagePromptTimeout>" +
            "<channels><channel id=\"100\" channelId=\"SPT\" code=\"SPT\" name=\"Sport\" free=\"false\"/>" +
            "<channel id=\"200\" channelId=\"FTA\" code=\"FTA\" name=\"Free\" free=\"true\"/></channels></setup>";

        /// <summary>The headend's answer to the renewal of the sign-in, with the account data.</summary>
        public static string SignIn(string entitlements = "SPT", string tiers = "", string parentalLevel = "M", bool pinSet = true)
        {
            // Entitlements and tiers are comma lists turned into array elements, so "SPT,FTA"
            // becomes "<array>SPT</array><array>FTA</array>" and "" leaves the element empty.
            return "<Authentication><Status>Success</Status><LoginToken>token-1</LoginToken><AccountID>account-1</AccountID>" +
                "<Username>anna</Username><ServiceTypeID>default</ServiceTypeID>" +
                "<Entitlements>" + Array(entitlements) + "</Entitlements><EntitlementTiers>" + Array(tiers) + "</EntitlementTiers>" +
                "<ParentalLevel>" + parentalLevel + "</ParentalLevel><PinSet>" + (pinSet ? "true" : "false") + "</PinSet>" +
                "<CurrentDevices><array><DeviceID>test-device-1</DeviceID><DeviceNickname>Test phone</DeviceNickname></array></CurrentDevices>" +
                "<RegistrationsRemain>2</RegistrationsRemain></Authentication>";
        }

        /// <summary>
        /// Not in the default table; tests add it to Answers when the flow asks the headend to set
        /// a PIN.
        /// </summary>
        public const string PinSetAnswer = "<Parental><Status>Success</Status><PinSet>true</PinSet></Parental>";

        readonly HttpClient _client;

        public TestHeadend()
        {
            // One client over one handler is shared by every CreateClient call, so all requests
            // pass through the same table and list.
            _client = new HttpClient(new Handler(this));
            // Keys are path endings, not full URLs; tests can overwrite or add entries before the
            // app asks.
            Answers["bundleAPI/getConfiguration.php"] = Setup;
            Answers["renewLogin/296"] = SignIn();
        }

        public Dictionary<string, string> Answers { get; } = new Dictionary<string, string>();

        /// <summary>The paths asked for, in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        public HttpClient CreateClient()
        {
            return _client;
        }

        static string Array(string items)
        {
            // RemoveEmptyEntries makes an empty string yield no elements rather than one empty
            // array element.
            return string.Concat(items.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => "<array>" + x + "</array>"));
        }

        class Handler : HttpMessageHandler
        {
            readonly TestHeadend _headend;

            public Handler(TestHeadend headend)
            {
                _headend = headend;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The trailing slash is dropped so "…/renewLogin/296/" still ends with its key.
                var path = request.RequestUri.AbsolutePath.TrimEnd('/');
                string answer;
                // Requests may arrive on several threads; the lock keeps the list append and the
                // table lookup together.
                lock (_headend)
                {
                    // The path is recorded even when no answer exists, so tests can see requests
                    // that failed.
                    _headend.Requests.Add(path);
                    // With overlapping keys, the winner is the first in dictionary enumeration
                    // order; for example "/go/renewLogin/296" matches "renewLogin/296".
                    answer = _headend.Answers.Where(x => path.EndsWith(x.Key, StringComparison.Ordinal)).Select(x => x.Value).FirstOrDefault();
                }
                if (answer == null)
                {
                    // An unanswered path throws as a network failure would, instead of returning
                    // an HTTP error status.
                    throw new HttpRequestException("The headend cannot be reached");
                }
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
                {
                    RequestMessage = request,
                    Content = new StringContent(answer, Encoding.UTF8, "text/xml")
                });
            }
        }
    }
}
