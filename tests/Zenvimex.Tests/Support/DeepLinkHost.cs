using System.Collections.Generic;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// The app's deep-link pieces as ZenvimexCoreApp and the Go app register them (converter,
    /// deep-link service, the deep-linking flow, "support_deeplink" on), over the platform
    /// navigation service with a main screen and the screens the built-in rules open. The
    /// converter is set up from the headend's XML deeplinking node, and every route the
    /// navigation service shows is recorded in <see cref="Shown"/>.
    /// </summary>
    public static class DeepLinkHost
    {
        public const string DefaultPath = "://main/home";

        public static List<string> Shown { get; } = new List<string>();

        static MvxSubscriptionToken _token;

        public static IDeepLinkConverter Register()
        {
            CoreHost.Reset();
            var behaviours = new PhxBehaviours();
            behaviours.SetBoolBehaviourForKey("support_deeplink", true);
            Mvx.RegisterSingleton<IPhxBehaviours>(behaviours);
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader(null));

            var navigation = new NavigationService();
            navigation.SetBaseNavigationStack("main", typeof(LinkTargetViewModel));
            foreach (var name in new[] { "home", "live", "settings", "synopsis" })
            {
                navigation.AddNavigableViewModel(name, new PhxNavigableViewModelConfig { Type = typeof(LinkTargetViewModel) });
            }
            Mvx.RegisterSingleton<IPhxNavigationService>(navigation);

            var flowFactory = new BaseFlowFactory();
            flowFactory.RegisterFlowWorker<IPhxDeepLinkingFlowWorker, PhxDeepLinkingFlowWorker>("DEEPLINKINGFLOW");
            Mvx.RegisterSingleton<IFlowFactory>(flowFactory);
            Mvx.LazyConstructAndRegisterSingleton<IDeepLinkConverter, ZenvimexDeepLinkConverter>();
            Mvx.LazyConstructAndRegisterSingleton<IPhxDeeplinkService, PhxDeeplinkService>();

            Shown.Clear();
            _token = Mvx.Resolve<IMvxMessenger>().Subscribe<PhxNavigationMessage>(x => Shown.Add(x.Target), MvxReference.Strong);

            var converter = Mvx.Resolve<IDeepLinkConverter>();
            converter.SetupWithXMLConfig(XElement.Parse("<deeplinking><defaultPath>" + DefaultPath + "</defaultPath></deeplinking>"));
            return converter;
        }

        public class LinkTargetViewModel : MvxViewModel
        {
        }
    }
}
