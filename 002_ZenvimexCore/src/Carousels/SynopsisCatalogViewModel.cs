/*
 * Holds the catalogs converted from a Canvas by CanvasCatalogConverter. After each list
 * initialization, it exposes three of them by tag as bindable properties.
 */
using System.Linq;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class SynopsisCatalogViewModel : PhxCatalogListViewModel<Canvas>
    {
        /// <summary>
        /// Tags are matched exactly, case included, against each catalog's Tag.
        /// </summary>
        public const string EPISODES_CATALOG_TAG = "other_eps";
        public const string SEASONS_CATALOG_TAG = "other_seasons";
        public const string YMAL_CATALOG_TAG = "ymal";

        private IPhxCatalogViewModel _episodesCatalog, _seasonsCatalog, _ymalCatalog;

        public IPhxCatalogViewModel EpisodesCatalog
        {
            get => _episodesCatalog;
            set => this.SetProperty(ref _episodesCatalog, value);
        }

        public IPhxCatalogViewModel SeasonsCatalog
        {
            get => _seasonsCatalog;
            set => this.SetProperty(ref _seasonsCatalog, value);
        }

        public IPhxCatalogViewModel YmalCatalog
        {
            get => _ymalCatalog;
            set => this.SetProperty(ref _ymalCatalog, value);
        }

        public SynopsisCatalogViewModel(PhxObjectDataSource<Canvas> dataSource) : base(dataSource, new CanvasCatalogConverter())
        {

        }

        protected override void InitializeList(System.Collections.Generic.IEnumerable<IPhxCatalogViewModel> items)
        {
            // Base initialization runs first. Then each property takes the first catalog with its
            // tag, or null when none has it, replacing any earlier value. items is enumerated four
            // times, so a lazily built sequence would be re-run each time.
            base.InitializeList(items);

            EpisodesCatalog = items.FirstOrDefault(arg => arg.Tag == EPISODES_CATALOG_TAG);
            SeasonsCatalog = items.FirstOrDefault(arg => arg.Tag == SEASONS_CATALOG_TAG);
            YmalCatalog = items.FirstOrDefault(arg => arg.Tag == YMAL_CATALOG_TAG);
        }
    }
}
