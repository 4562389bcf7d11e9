/*
 * Shows a grid of launcher apps under a title. Initialize starts background work and returns
 * base.Initialize without waiting for it. That work registers and applies the grid-title copy,
 * building a bold white "Apps" title in code when the copy entry reports IdFailure, and then
 * builds the app catalog. RefreshAppsList tears down any current catalog, builds a new one from a
 * fixed canvas XML, and attaches it as a child view model; it runs again each time the view
 * becomes visible. Both Finalize and the refresh check FinalizeCancellationSource, so no catalog
 * stays attached after teardown.
 */
using System.Threading.Tasks;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Play.Core
{
    public class AppGridViewModel : PhxViewModel
    {
        protected PhxCatalogListViewModel<Canvas> _appsGridCatalog;
        public PhxCatalogListViewModel<Canvas> AppsGridCatalog
        {
            get { return _appsGridCatalog; }
            protected set { SetProperty(ref _appsGridCatalog, value, "AppsGridCatalog"); }
        }

        private IFormattedText _title;
        public IFormattedText Title
        {
            get { return _title; }
            protected set { SetProperty(ref _title, value, "Title"); }
        }

        protected readonly ILauncherAppService _appService;
        protected readonly IAppCopySetter _appCopySetter;

        public AppGridViewModel(ILauncherAppService appService, IAppCopySetter appCopySetter)
        {
            _appService = appService;
            _appCopySetter = appCopySetter;
        }

        public override Task Initialize()
        {     
            // The work runs in the background and is not awaited, so Title and AppsGridCatalog are
            // set some time after Initialize returns.
            PhxTask.RunOnBackground(async () =>
                {
                    // The title id is registered before ApplyAsync; the callback then scans the
                    // applied copy for that same id.
                    _appCopySetter.RegisterCopy(ZenvimexAppCopy.APPS_GRID_TITLE);
                    await _appCopySetter.ApplyAsync(async copy =>
                        {
                            foreach (IFormattedText item in copy)
                            {
                                if (item.Id == ZenvimexAppCopy.APPS_GRID_TITLE)
                                {
                                    // When the copy entry failed, the title is built in code from
                                    // a default fragment: bold font, size 25, white, with the text
                                    // "Apps".
                                    if (item.IdFailure)
                                    {
                                        FragmentDefinition appTextCopy = Phoenix.Core.FragmentDefinition.DefaultFragmentDefinition();
                                        appTextCopy.Font = "ZenvimexText-Bold";
                                        appTextCopy.FontSize = 25;
                                        appTextCopy.FontColor = Phoenix.Core.Color.White;
                                        appTextCopy.WithText("Apps");
                                        Title = new PhxFormattedText().WithContentDefinition(new ContentDefinition().WithFragment(appTextCopy));
                                    }
                                    else
                                    {
                                        Title = item;
                                    }
                                }
                            }
                        });

                    await RefreshAppsList();
                });

            return base.Initialize();
        }

        protected override void ViewVisibilityChanged(bool becameVisible)
        {
            base.ViewVisibilityChanged(becameVisible);

            if(becameVisible)
            {
                RefreshAppsList();
            }
        }

        private async Task RefreshAppsList()
        {
            LoadingState = LoadingState.Loading;

            const string xml = 
                "<canvas><contentGroup rowId=\"3\" source=\"applist://\" renderMode=\"appsCarousel\" name=\"Apps\" limit=\"999\">\r\n                    <assetItem siteID = \"296\" id=\"com.netflix.ninja\" type=\"app\" title=\"\" onclickdata=\"\" image=\"\" portraitImage=\"\" landscapeImage=\"\" order=\"-1\"></assetItem>\r\n                    <assetItem siteID = \"296\" id=\"com.android.vending\" type=\"app\" title=\"\" onclickdata=\"nativeapp_flow?id=com.android.vending\" image=\"local://banner/com.android.vending\" portraitImage=\"\" landscapeImage=\"\" order=\"1\" permanent=\"true\"></assetItem>\r\n                    <assetItem siteID = \"296\" id=\"android.settings.APPLICATION_SETTINGS\" type=\"app\" title=\"Manage Apps\" onclickdata=\"nativeapp_flow?id=android.settings.APPLICATION_SETTINGS\" image=\"local://manage_apps\" portraitImage=\"\" landscapeImage=\"\" order=\"100000\" permanent=\"true\"></assetItem>\r\n                </contentGroup></canvas>";
            
            // The old catalog is detached and finalized before the new one is built, so the grid
            // stays empty while loading.
            if(AppsGridCatalog != null)
            {
                this.RemoveChildViewModel(AppsGridCatalog);
                await AppsGridCatalog.Finalize();
                AppsGridCatalog = null;
            }

            if (!FinalizeCancellationSource.IsCancellationRequested)
            {
                PhxCatalogListViewModel<Canvas> catalogList = new PhxCatalogListViewModel<Canvas>(new StringXMLCanvasDataSource(xml), new CanvasCatalogConverter());
                await catalogList.Initialize();


                // Finalize may have been requested during the await above. In that case the new
                // catalog is finalized instead of attached, so it is not left behind.
                if(FinalizeCancellationSource.IsCancellationRequested)
                {
                    await catalogList.Finalize();
                }
                else
                {
                    // AppsGridCatalog was set to null above, so previousCatalog is non-null only
                    // if another refresh assigned a catalog during the awaits. That catalog is
                    // detached and finalized after the swap.
                    PhxCatalogListViewModel<Canvas> previousCatalog = AppsGridCatalog;
                    AppsGridCatalog = catalogList;
                    this.AddChildViewModel(AppsGridCatalog);
                    if (previousCatalog != null && previousCatalog != catalogList)
                    {
                        this.RemoveChildViewModel(previousCatalog);
                        await previousCatalog.Finalize();
                    }
                }
                
                catalogList = null;
            }

            // This is reached on every path, including when cancellation skipped the build.
            LoadingState = LoadingState.Loaded; // update to loaded one
        }

        public override async Task Finalize()
        {
            // Base finalization runs first. The catalog is then detached, finalized and cleared,
            // in the same way RefreshAppsList tears it down.
            await base.Finalize();

            if(AppsGridCatalog != null)
            {
                this.RemoveChildViewModel(AppsGridCatalog);
                await AppsGridCatalog.Finalize();
                AppsGridCatalog = null;
            }
        }
    }
}
