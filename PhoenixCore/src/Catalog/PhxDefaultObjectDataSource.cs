using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    /// <summary>
    /// Data source that starts from a default object: fetching returns it as it is. Subclasses
    /// fetch a refreshed copy of it instead.
    /// </summary>
    public partial class PhxDefaultObjectDataSource<T> : PhxObjectDataSource<T>
    {
        /// <summary>
        /// The default object given at construction.
        /// </summary>
        protected readonly T _baseData;

        public PhxDefaultObjectDataSource(T baseData)
        {
            _baseData = baseData;
        }

        public override bool Synchronous
        {
            get { return true; }
        }

        public override bool Dynamic
        {
            get { return false; }
        }

        public override T Fetch()
        {
            OnFetch(_baseData);
            return _baseData;
        }

        public override Task<T> FetchAsync()
        {
            return Task.FromResult(Fetch());
        }
    }
}
