// Stand-in for the headend, the server of the Zenvimex apps, which can't be had: setup bundle and
// configuration (app copy, menus, channels), sign-in and devices, parental PIN, home and kids
// canvases, category tree, assets, live channels and EPG, promos, user catalogs (watchlist,
// resume points), playback configs, sessions and downloads, content discovery (search,
// auto-suggest, recommendations), feedback and the images and streams its answers point to. It answers the paths that 002's request factories
// build, in the formats 002's parsing code reads, from the files in data/, and keeps each user's
// state in memory. README.md lists the paths and formats.
// Start: dotnet run --project stubs/Headend -- <port>   (listens on 127.0.0.1:<port> only)
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Headend
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/Headend -- <port>");
                return 2;
            }

            var data = HeadendData.Load(Path.Combine(AppContext.BaseDirectory, "data"));
            SetupVariants.Apply(data, Path.Combine(AppContext.BaseDirectory, "data"), Environment.GetEnvironmentVariable(SetupVariants.Variable));
            var store = new UserStore(data);
            var setup = new SetupApi(data);
            var content = new ContentApi(data, store);
            var playback = new PlaybackApi(data, store);
            var user = new UserApi(data, store, content);
            var discovery = new DiscoveryApi(data);
            var auth = new AuthApi(data, store);

            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
            var app = builder.Build();

            // Paths built with UrlCombine may hold "//" or end in "/"; they are matched without.
            // The apps' endpoint path (003's ZenvimexApp: "go-mobile-440/"; 005's PlayApp and its TV
            // variants: "now-mobile-132/", "now-atv-160/", "now-box-140/") in front is dropped.
            app.Use(async (context, next) =>
            {
                var path = Regex.Replace(context.Request.Path.Value ?? "/", "/{2,}", "/");
                path = Regex.Replace(path, "^/(go-mobile|now-mobile|now-atv|now-box)-[0-9]+(?=/|$)", "");
                path = path.Length == 0 ? "/" : path;
                context.Request.Path = path.Length > 1 ? path.TrimEnd('/') : path;
                await next();
                Console.WriteLine(context.Request.Method + " " + context.Request.Path + context.Request.QueryString + " -> " + context.Response.StatusCode);
            });
            app.UseRouting();

            const string Api = "/api/";
            app.Map("/bundleAPI/getSetupBundle.php", Handler(setup.SetupBundle));
            app.Map("/bundleAPI/getConfiguration.php", Handler(setup.Configuration));
            app.Map("/cacheVersion.php", Handler(setup.CacheVersion));
            app.Map(Api + "zenvimexConfig.class.api.php/GOgetConfig/{site}", Handler(setup.StartupConfig));
            app.Map(Api + "clientConfig.php", Handler(setup.ClientConfig));

            app.Map("/bundleAPI/getHomeBundle.php", Handler(content.HomeBundle));
            app.Map("/bundleAPI/getEPGDatabase.php", Handler(content.EpgDatabase));
            app.Map(Api + "categoryTree.class.api.php/GOgetLiveChannels/{site}", Handler(content.LiveChannels));
            app.Map(Api + "categoryTree.class.api.php/GOgetAssets/{site}/{rootNode}", Handler(content.CategoryTree));
            app.Map(Api + "asset.class.api.php/GOgetAssetData/{site}/{assetId}", Handler(content.AssetData));
            app.Map(Api + "epg.class.api.php/GOgetEventByID/{site}/{channelId}/{eventId}", Handler(content.EventById));
            app.Map(Api + "bundle.class.api.php/getPromoCarousel/{carousel}", Handler(content.PromoCarousel));
            var browse = new BrowseApi(data, store, content);
            app.Map(Api + "categoryTree.class.api.php/GOgetAssets/{site}", Handler(browse.CategoryTreeOfPath));
            app.Map(Api + "iq.class.api.php/{operation}/{site}", Handler(browse.Iq));

            app.Map(Api + "playback.class.api.php/GOgetVODConfig/{site}/{version}/{assetId}", Handler(c => playback.Config(c, false)));
            app.Map(Api + "playback.class.api.php/GOgetLiveConfig/{site}/{version}/{assetId}", Handler(c => playback.Config(c, true)));
            app.Map(Api + "playback.class.api.php/GOupdateSession/{site}/{assetId}", Handler(playback.UpdateSession));
            app.Map(Api + "playback.class.api.php/GOgetDownloadConfig/{site}/{version}/{assetId}", Handler(playback.DownloadConfig));
            app.Map(Api + "playback.class.api.php/GOactivateDownload/{site}/{version}/{assetId}", Handler(playback.ActivateDownload));
            app.Map("/stream/{assetId}/{file}", Handler(playback.Stream));

            app.Map(Api + "userCatalog.class.api.php/getSyncTokens/{site}", Handler(user.GetSyncTokens));
            app.Map(Api + "userCatalog.class.api.php/get/{site}/{catalog}", Handler(user.Get));
            app.Map(Api + "userCatalog.class.api.php/getCarousel/{site}/{catalog}", Handler(user.GetCarousel));
            app.Map(Api + "userCatalog.class.api.php/saveItem/{site}/{catalog}", Handler(c => user.Change(c, true)));
            app.Map(Api + "userCatalog.class.api.php/removeItem/{site}/{catalog}", Handler(c => user.Change(c, false)));
            app.Map(Api + "mailer.php", Handler(user.Feedback));
            app.Map(Api + "auth.class.api.php/promptAction/{site}/{**rest}", Handler(user.PromptAction));

            app.Map(Api + "auth.class.api.php/preLogin/{site}", Handler(auth.PreLogin));
            app.Map(Api + "auth.class.api.php/login/{site}", Handler(auth.Login));
            app.Map(Api + "auth.class.api.php/renewLogin/{site}", Handler(auth.RenewLogin));
            app.Map(Api + "auth.class.api.php/logout/{site}", Handler(auth.Logout));
            app.Map(Api + "auth.class.api.php/deviceKickoff/{site}", Handler(auth.DeviceKickoff));
            app.Map(Api + "parentalControl.class.api.php/{operation}/{site}", Handler(auth.Parental));

            foreach (var prefix in new[] { "/", "/sd/zenvimex/" })
            {
                app.Map(prefix + "search", Handler(discovery.Search));
                app.Map(prefix + "autosuggest", Handler(discovery.AutoSuggest));
                app.Map(prefix + "rec/ymal", Handler(c => discovery.ForProgramme(c, "ymal")));
                app.Map(prefix + "rec/otherepisodes", Handler(c => discovery.ForProgramme(c, "otherepisodes")));
                app.Map(prefix + "rec/otherseasons", Handler(c => discovery.ForProgramme(c, "otherseasons")));
                app.Map(prefix + "rec/{**rid}", Handler(discovery.Browse));
                app.Map(prefix + "event", Handler(discovery.Event));
                app.Map(prefix + "events", Handler(discovery.Events));
            }

            // Analytics (OzTAM, Segment) the setup bundle points here: accepted and dropped.
            app.Map("/analytics/{**rest}", () => Results.Text("{\"status\":\"ok\"}", "application/json"));
            app.Map("/v1/{**rest}", () => Results.Text("{\"status\":\"ok\"}", "application/json"));

            // Images: the .png URLs the answers hand out, and any path ZenvimexUrlImageBuilder
            // makes of an image id (it asks for a size with w and h).
            app.MapFallback("{**path}", (HttpContext c) =>
            {
                var path = c.Request.Path.Value;
                if (Regex.IsMatch(path, @"\.(png|jpe?g)$", RegexOptions.IgnoreCase) || c.Request.Query.ContainsKey("w") || c.Request.Query.ContainsKey("h"))
                {
                    return Results.Bytes(Wire.PlaceholderPng, "image/png");
                }

                Console.WriteLine("  UNANSWERED " + c.Request.Method + " " + path);
                return Wire.Error(c.Request, "result", "AS4004", "No such path: " + path, 404);
            });

            Console.WriteLine("Headend stand-in on http://127.0.0.1:" + port + "/ with " + data.Assets.Count + " assets, " + data.Channels.Count + " channels, " + data.Users.Count + " users");
            app.Run();
            return 0;
        }

        /// <summary>
        /// A handler as a Delegate, so that minimal API writes the IResult it returns (a method
        /// group taking HttpContext would otherwise bind as a RequestDelegate and drop it).
        /// </summary>
        private static Delegate Handler(Func<HttpContext, Task<IResult>> handler)
        {
            return handler;
        }

        private static Delegate Handler(Func<HttpContext, IResult> handler)
        {
            return handler;
        }
    }
}
