using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    public partial class PhxObjectDataSource<T>
    {
        public virtual bool Synchronous { get; }
        public virtual T Fetch()
        {
            throw new System.NotImplementedException();
        }
        public virtual Task<T> FetchAsync()
        {
            throw new System.NotImplementedException();
        }
    }
}
