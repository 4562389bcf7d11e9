/*
 * Builds an app row by merging the default group's embedded app assets with the apps reported by
 * the launcher app service. Fetch shallow-clones the default group, swaps in the merged list and
 * raises OnFetch. When no ILauncherAppService is registered, TryResolve leaves the service null
 * and the row comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core.Carousels
{
    public class LocalAppListDataSource : ContentGroupDataSource
    {
        private readonly ILauncherAppService _appService;

        public LocalAppListDataSource(CanvasContentGroup defaultContentGroup) : base(defaultContentGroup)
        {
            Mvx.TryResolve<ILauncherAppService>(out _appService);
        }

        public override CanvasContentGroup Fetch()
        {
            var dataSource = _baseData.ShallowClone();
            dataSource.AssetItems = ProcessAppList(_baseData.AssetItems);

            OnFetch(dataSource);
            return dataSource;
        }

        private List<AssetBase> ProcessAppList(List<AssetBase> embeddedAssets)
        {
            var filteredList = new List<AssetBase>();

            if (_appService == null)
            {
                return filteredList;
            }

            // Permanent embedded assets are always kept, and they go into the result first.
            var localApps = embeddedAssets.Where(arg => arg.Permanent);
            var knownPackageNames = embeddedAssets.Select(arg => new Tuple<string, int>(arg.Id, arg.Order)).ToList();

            // This query is deferred. Each use of filteredApps below calls GetLocalApps again and
            // builds fresh AssetBase objects.
            var filteredApps = _appService.GetLocalApps(knownPackageNames, 1000, 20000)
                .Select(arg => new AssetBase()
                {
                    Title = arg.Title,
                    Order = arg.Order,
                    Id = arg.Id,
                    ContentType = ContentItemType.APP,
                    Image = arg.Image,
                    OnClickData = string.Format("/{0}?id={1}", "nativeapp_flow", arg.Id)
                });

            // Embedded assets with no matching installed app Id fall back to their DefaultImage.
            foreach (var embApp in embeddedAssets.Where(embApp => !filteredApps.Any(localApp => localApp.Id == embApp.Id)))
            {
                embApp.Image = embApp.DefaultImage;
            }

            // The merge order is: permanent assets, then installed apps not already among them,
            // then the remaining embedded assets. Except uses AssetBase itself as the equality
            // comparer.
            filteredList.AddRange(localApps);
            filteredList.AddRange(filteredApps.Except(localApps, new AssetBase()));
            filteredList.AddRange(embeddedAssets.Except(filteredList, new AssetBase()));

            // Items with a negative Order are dropped, and the rest are sorted by Order. For
            // example, orders 2, -1 and 0 give a list ordered 0, 2.
            filteredList = filteredList.Where(arg => arg.Order >= 0).OrderBy(arg => arg.Order).ToList();

            return filteredList;
        }
    }
}
