using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// The continue-watching services registered as the core app registers them: the composite
    /// and the local store (its database in a fresh temp folder), with test doubles of the remote
    /// store, the signed-in session and the API service, which answers a setup bundle parsed from
    /// XML with two channels and the given continueWatching settings.
    /// </summary>
    public class ContinueWatchingHost
    {
        public const string Channels =
            "<channels>" +
            "<channel id='7001' channelId='101' code='ZNW' name='Zen News' fta='true' largeImage='http://img.test/znw.png' />" +
            "<channel id='7003' channelId='103' code='ZMV' name='Zen Movies' fta='false' largeImage='http://img.test/zmv.png' />" +
            "</channels>";

        public FakeOf<IRemoteContinueWatchingService> Remote { get; } = FakeOf<IRemoteContinueWatchingService>.Create();

        public FakeOf<IZenvimexAPIService> Api { get; } = FakeOf<IZenvimexAPIService>.Create();

        public PhxBehaviours Behaviours { get; } = new PhxBehaviours();

        public IContinueWatchingService Service => Mvx.Resolve<IContinueWatchingService>();

        public ILocalContinueWatchingService Local => Mvx.Resolve<ILocalContinueWatchingService>();

        /// <param name="continueWatching">The vod and live elements of the bundle's continueWatching settings.</param>
        public static ContinueWatchingHost Start(string continueWatching = "")
        {
            CoreHost.Reset();
            var host = new ContinueWatchingHost();
            var folder = Path.Combine(Path.GetTempPath(), "zenvimex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Mvx.RegisterSingleton<ISpecialFoldersService>(FakeOf<ISpecialFoldersService>.Create().Answer("GetOrCreateSpecialFolderPath", folder).Object);

            var setup = XElement.Parse("<setup>" + Channels + "<watchlist considerComplete='0.95' /><continueWatching>" + continueWatching + "</continueWatching></setup>");
            host.Api.Answer("FetchSetupBundleAsync", new ZenvimexSetupBundle().Convert(setup, typeof(ZenvimexSetupBundle), null, null));
            Mvx.RegisterSingleton<IZenvimexAPIService>(host.Api.Object);
            Mvx.RegisterSingleton<IZenvimexAuthenticationSession>(FakeOf<IZenvimexAuthenticationSession>.Create().Answer("IsAuthenticated", true).Answer("AccountID", "account-1").Object);
            Mvx.RegisterSingleton<IMD5Hasher>(new MD5Hasher());
            Mvx.RegisterSingleton<IPhxBehaviours>(host.Behaviours);

            Mvx.ConstructAndRegisterSingleton<IContinueWatchingService, ZenvimexContinueWatchingService>();
            Mvx.RegisterSingleton<IRemoteContinueWatchingService>(host.Remote.Object);
            Mvx.ConstructAndRegisterSingleton<ILocalContinueWatchingService, ZenvimexLocalContinueWatchingService>();
            return host;
        }

        /// <summary>An asset as the headend sends it; it expires in 30 days unless the XML says otherwise.</summary>
        public static AssetBase Asset(string attributes, params string[] children)
        {
            var element = XElement.Parse("<assetItem " + (attributes.Contains("expiresAt") ? "" : Expiry) + attributes + ">" + string.Concat(children) + "</assetItem>");
            return new AssetBase().Convert(element, typeof(AssetBase), null, null);
        }

        static string Expiry => "expiresAt='" + DateTime.UtcNow.AddDays(30).ToString("o") + "' ";

        public static AssetBase Movie(string id) => Asset("id='" + id + "' contentType='MOVIE' title='Movie " + id + "' channelCode='ZMV' duration='5400' image='http://img.test/" + id + ".png'");

        /// <summary>A live channel: LIVE_IP on Zen Movies, free-to-air on Zen News.</summary>
        public static AssetBase Channel(string code, string attributes = "") => Asset("id='" + (code == "ZNW" ? "7001" : "7003") + "' contentType='LINEAR' isLiveEvent='true' channelCode='" + code + "' title='" + code + "' " + attributes);

        /// <summary>Show s1 with one season of three episodes s1e1..s1e3.</summary>
        public static AssetBase Show()
        {
            var episodes = Enumerable.Range(1, 3).Select(n => "<childAsset " + Expiry + "id='s1e" + n + "' showId='s1' contentType='TV_EPISODE' seasonNumber='1' episodeNumber='" + n + "' channelCode='ZMV' image='http://img.test/e.png' />");
            return Asset("id='s1' showId='s1' contentType='TV_SHOW' title='The Show' channelCode='ZMV' image='http://img.test/s1.png'", "<childAsset id='s1-1' showId='s1' contentType='TV_SEASON' seasonNumber='1'>" + string.Concat(episodes) + "</childAsset>");
        }

        public static AssetBase Episode(int number) => Show().FlattenToListOfAssets().ElementAt(number - 1);
    }

    /// <summary>
    /// A test double of one of the program's interfaces: every call is recorded and answered by
    /// the answer given for the member's name (a property by its name), else with an empty answer
    /// (null, zero, false or a completed task of one).
    /// </summary>
    public class FakeOf<T> : DispatchProxy
        where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public List<(string Member, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public T Object { get; private set; }

        public static FakeOf<T> Create()
        {
            var proxy = DispatchProxy.Create<T, FakeOf<T>>();
            var fake = (FakeOf<T>)(object)proxy;
            fake.Object = proxy;
            return fake;
        }

        public FakeOf<T> Answer(string member, Func<object[], object> answer)
        {
            _answers[member] = answer;
            return this;
        }

        public FakeOf<T> Answer(string member, object value) => Answer(member, _ => value);

        public List<object[]> CallsTo(string member)
        {
            lock (Calls)
            {
                return Calls.Where(x => x.Member == member).Select(x => x.Args).ToList();
            }
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var member = method.IsSpecialName && method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            lock (Calls)
            {
                Calls.Add((member, args));
            }

            Func<object[], object> answer;
            var value = _answers.TryGetValue(member, out answer) ? answer(args) : null;
            var type = method.ReturnType;
            if (type == typeof(void))
            {
                return null;
            }

            if (type == typeof(Task))
            {
                return value ?? Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) && !(value is Task))
            {
                var result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result).Invoke(null, new[] { value ?? Empty(result) });
            }

            return value ?? Empty(type);
        }

        private static object Empty(Type type) => type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
