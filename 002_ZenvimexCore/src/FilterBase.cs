using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Base of the carousel tile filters that decide on the signed-in user's state. The filters
    /// read the session when asked, so initialising only records which filters are switched on.
    /// </summary>
    public partial class FilterBase
    {
        protected readonly IZenvimexAuthenticationSession _authenticationSession;

        private ICarouselTileViewModelFilterSelection _filterSelection = CarouselTileViewModelFilterSelection.AllOn;

        public FilterBase(IZenvimexAuthenticationSession authenticationSession)
        {
            _authenticationSession = authenticationSession;
        }

        /// <summary>
        /// The selection given by the last initialise; all filters on until then.
        /// </summary>
        protected ICarouselTileViewModelFilterSelection FilterSelection
        {
            get { return _filterSelection; }
        }

        public Task InitialiseFilterAsync()
        {
            return InitialiseFilterAsync(CarouselTileViewModelFilterSelection.AllOn);
        }

        public virtual Task InitialiseFilterAsync(ICarouselTileViewModelFilterSelection filterSelection)
        {
            _filterSelection = filterSelection ?? CarouselTileViewModelFilterSelection.AllOn;
            return Task.CompletedTask;
        }
    }
}
