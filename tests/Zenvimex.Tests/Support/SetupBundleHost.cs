using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using PCLStorage;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Authentication;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// What loading the setup bundle needs besides CoreHost: the Android folder and unzip services
    /// (over a fresh temp folder), the signed-out session that names the service's files, the
    /// background dispatcher and behaviours, and the app's API service over a headend that
    /// answers every request with one body.
    /// </summary>
    public static class SetupBundleHost
    {
        /// <summary>A bundleData file shaped like the headend's, with one item of each kind a rule reads.</summary>
        public const string BundleXml = @"<setup>
  <menuItems>
    <menuItem id=""HomeMenuItem"" text=""Home"" location=""MainMenu"" deepLinkPath=""/home"" selected=""true"" supportedToolbarItems=""SearchMenuItem,Chromecast"" />
    <menuItem id=""SearchMenuItem"" text=""Search"" location=""ToolBar"" deepLinkPath=""/search"" />
    <menuItem id=""Chromecast"" location=""ToolBar"" />
  </menuItems>
  <dialogerrors><item errorCode=""AS4024"" display=""dialog"" /><item display=""dialog"" /></dialogerrors>
  <channels>
    <channel id=""7001"" channelId=""101"" code=""ZNW"" name=""Zen News"" live=""true"" kids=""false"" />
    <channel id=""7005"" channelId=""105"" code=""ZKD"" name=""Zen Kids"" live=""true"" kids=""true"" />
  </channels>
  <version currentVersion=""5.1.0"" minimumVersion=""4.0"" upgradeUrl=""http://headend.test/upgrade"" />
  <deeplinking><defaultPath>/home</defaultPath></deeplinking>
  <logging><apikey>KEY</apikey></logging>
  <epgHours hours=""48"" />
  <timerPeriods>10,30</timerPeriods>
  <watchlist considerComplete=""0.9"" enableUI=""false"" />
  <apiEndpoints clientConfigEndpoint=""http://headend.test/api/clientConfig.php"" />
</setup>";

        /// <summary>A copy file shaped like the headend's str/copy.{service}.xml.</summary>
        public const string CopyXml = @"<strings>
  <stringSet setId=""copy"">
    <stringData id=""OK""><![CDATA[ OK ]]></stringData>
    <stringData id=""SEARCHResult""><![CDATA[Results for ""{0}""]]></stringData>
  </stringSet>
  <stringSet setId=""error"">
    <stringData id=""AS4024""><![CDATA[Your session has ended.]]></stringData>
    <stringData id=""AS4024_title""><![CDATA[Signed out]]></stringData>
  </stringSet>
</strings>";

        public static string Root { get; private set; }

        public static void Register()
        {
            Root = Path.Combine(Path.GetTempPath(), "zenvimex-tests", Guid.NewGuid().ToString("N"));
            FileSystem.LocalStoragePath = Path.Combine(Root, "local");
            Mvx.RegisterSingleton<ISpecialFoldersService>(new TempFolders());
            Mvx.RegisterSingleton<IArchiveService>(new PhxArchiveService());
            Mvx.RegisterSingleton<IZenvimexAuthenticationSession>(new ZenvimexAuthenticationSession(null, null, Mvx.Resolve<IPlatformProperties>(), Mvx.Resolve<IMvxMessenger>()));
            Mvx.RegisterSingleton<IPhxBackgroundThreadDispatcher>(new PhxBackgroundThreadDispatcher());
            Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
        }

        /// <summary>
        /// What the headend answers to every request; null answers 404.
        /// </summary>
        public static byte[] Answer { get; set; }

        /// <summary>
        /// Registers ZenvimexAPIService as ZenvimexCoreApp does, over a headend that gives
        /// <see cref="Answer"/>.
        /// </summary>
        public static IZenvimexAPIService RegisterApiService(byte[] answer)
        {
            Answer = answer;
            var headend = new ZenvimexHeadendService(new Answering(), new BaseEndPoint { Host = "headend.test" },
                Mvx.Resolve<IPlatformProperties>(), Mvx.Resolve<IApplicationProperties>(), new MD5Hasher(), null);
            Mvx.RegisterSingleton<IZenvimexAPIFactory>(headend);
            Mvx.ConstructAndRegisterSingleton<IZenvimexAPIService, ZenvimexAPIService>();
            Mvx.RegisterSingleton<IAPIService>(Mvx.Resolve<IZenvimexAPIService>());
            return Mvx.Resolve<IZenvimexAPIService>();
        }

        /// <summary>
        /// A zip as getSetupBundle.php serves it for the service "default"; a null text leaves
        /// that file out.
        /// </summary>
        public static byte[] Zip(string bundleXml, string copyXml, string faqXml = "<faq/>", string termsText = "Terms")
        {
            var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                Add(zip, "bundleData.default.xml", bundleXml);
                Add(zip, "str/copy.default.xml", copyXml);
                Add(zip, "str/faq.default.xml", faqXml);
                Add(zip, "str/terms.default.xml", termsText);
            }
            return stream.ToArray();
        }

        public static Task<HttpResponseMessage> Response(byte[] body)
        {
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(body) });
        }

        /// <summary>
        /// The JSON load writes setup.json in the background; waits for it so no write outlives
        /// the test.
        /// </summary>
        public static async Task WaitForSetupJsonAsync()
        {
            var path = Path.Combine(Root, "Resources", "setup.json");
            for (int i = 0; i < 100 && !(File.Exists(path) && new FileInfo(path).Length > 0); i++)
            {
                await Task.Delay(20);
            }
            await Task.Delay(20);
        }

        static void Add(ZipArchive zip, string name, string text)
        {
            if (text != null)
            {
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8))
                {
                    writer.Write(text);
                }
            }
        }

        class TempFolders : ISpecialFoldersService
        {
            public string GetOrCreateSpecialFolderPath(SpecialFolderType folderType)
            {
                return Directory.CreateDirectory(Path.Combine(Root, folderType.ToString())).FullName + "/";
            }

            public void PreventFileBackup(string fileName)
            {
            }
        }

        class Answering : HttpMessageHandler, Phoenix.Core.IHttpClientFactory
        {
            public HttpClient CreateClient()
            {
                return new HttpClient(this, false);
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var answer = Answer;
                return answer == null ? Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound)) : Response(answer);
            }
        }
    }
}
