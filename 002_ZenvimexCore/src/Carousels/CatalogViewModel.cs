/*
 * Catalog view model that turns tile selections and catalog or item actions into navigation URIs
 * or playback requests. Selecting a tile flagged SEE_ALL_ACTION opens a see-all view; selecting
 * any other tile opens that tile's destination through ITileNavigationFactory. Play actions go to
 * IMediaService. Every URI built here carries the current top view model's breadcrumb as a query
 * parameter.
 */
using Phoenix.Core;
using Phoenix.Core.Carousels;
using System.Linq;

namespace Zenvimex.Core.Carousels
{
    public class CatalogViewModel : PhxCatalogViewModel<CanvasContentGroup, IPhxCatalogItemViewModel>
    {
        private string _line1, _line2;
        private readonly IPhxNavigationService _navigationService;
        private readonly IMediaService _mediaService;

        /// <summary>
        /// Filter string passed as the filter query parameter of each collection URI built here.
        /// </summary>
        public string Data { get; set; }

        public string Line1
        {
            get => _line1;
            set => this.SetProperty(ref _line1, value);
        }

        public string Line2
        {
            get => _line2;
            set => this.SetProperty(ref _line2, value);
        }

        public CatalogViewModel(IPhxObjectDataSource<CanvasContentGroup> dataSource, IPhxObjectListConverter<CanvasContentGroup, IPhxCatalogItemViewModel> presenterConverter, IPhxCatalogUpdater catalogUpdater, PhxCatalogType catalogType) : base(dataSource, presenterConverter, catalogUpdater, catalogType)
        {
            _navigationService = MvvmCross.Platform.Mvx.Resolve<IPhxNavigationService>();
            _mediaService = MvvmCross.Platform.Mvx.Resolve<IMediaService>();
        }

        protected override void ExecuteCatalogMetaCommand(PhxCatalogMeta meta)
        {
            // Opens the first see-all tile; if there is none, firstItem is null and
            // ExecuteSeeAllCommand falls back to the generic collection URI.
            if (meta == PhxCatalogMeta.SEE_FIRST_ITEM_ACTION)
            {
                var firstItem = this.Items.FirstOrDefault(arg => arg.ItemMeta.HasFlag(PhxCatalogItemMeta.SEE_ALL_ACTION));
                ExecuteSeeAllCommand(firstItem as CatalogItemViewModel);
            }
            else if (meta == PhxCatalogMeta.SEE_ALL_ACTION)
            {
                // Collection URI with an empty rootNodeId; true.ToString() yields True, so the URI
                // carries showAll=True.
                var uri = "collection".WithQueryParameter("rootNodeId", "").WithQueryParameter("filter",this.Data).WithQueryParameter("title", Title).WithQueryParameter("showAll", true.ToString()).WithQueryParameter("breadcrumb", _navigationService.CurrentTopViewModel.Breadcrumb);
                this.NavigationService.NavigateToAsync(uri);
            }
        }

        protected override void ExecuteSelectCommand(IPhxCatalogItemViewModel item)
        {
            if (item.ItemMeta.HasFlag(PhxCatalogItemMeta.SEE_ALL_ACTION))
            {
                // The direct cast throws if a see-all-flagged item is not a CatalogItemViewModel.
                ExecuteSeeAllCommand((CatalogItemViewModel)item);
            }
            else
            {
                // A tile's AssetBase is its title (a promotion's is the asset it promotes).
                string uri = MvvmCross.Platform.Mvx.Resolve<ITileNavigationFactory>()
                    .WithAsset((item as CatalogItemViewModel)?.AssetBase ?? item.Asset as AssetBase).ToString().WithQueryParameter("breadcrumb",_navigationService.CurrentTopViewModel.Breadcrumb);
                _navigationService.NavigateToAsync(uri);
            }
        }

        protected virtual void ExecuteSeeAllCommand(CatalogItemViewModel item)
        {
            // The breadcrumb is read before the URI is built and appended last, so both branches
            // carry it.
            string breadcrumb = _navigationService.CurrentTopViewModel.Breadcrumb;
            string uri = "";

            // A tile with a CustomAction navigates through the tile factory using this catalog's
            // Title. Otherwise a collection URI is used, with id 1 and this catalog's filter.
            if (item?.Asset != null && !string.IsNullOrEmpty(item.Asset.CustomAction))
            {
                uri = MvvmCross.Platform.Mvx.Resolve<ITileNavigationFactory>()
                    .WithAsset(item.Asset).WithTitle(Title).ToString();

            }
            else
            {
                uri = "collection".WithQueryParameter("id", "1").WithQueryParameter("filter", this.Data).WithQueryParameter("title", Title).WithQueryParameter("showAll", true.ToString());
            }

            uri = uri.WithQueryParameter("breadcrumb", breadcrumb);

            _navigationService.NavigateToAsync(uri);

        }

        protected override void ExecuteMetaCommand(PhxCatalogItemMetaCommandArgs args)
        {
            // Both play actions start playback. ResumePlayback is true only for PLAY_ACTION, so
            // PLAY_FROM_BEGINNING_ACTION starts from the start. Metas other than these and
            // DETAILS_ACTION are ignored.
            if (args.Meta == PhxCatalogItemMeta.PLAY_ACTION ||
                args.Meta == PhxCatalogItemMeta.PLAY_FROM_BEGINNING_ACTION)
            {
                _mediaService.Execute(new MediaItem()
                {
                    Asset = args.Sender.Asset,
                    Options = new MediaOptions()
                    {
                        ResumePlayback = args.Meta == PhxCatalogItemMeta.PLAY_ACTION
                    }
                });
            }
            else if (args.Meta == PhxCatalogItemMeta.DETAILS_ACTION)
            {
                // Details reuses selection, so a see-all-flagged sender opens the see-all view.
                ExecuteSelectCommand(args.Sender);
            }
        }
    }
}
