using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    public partial class PhxDefaultObjectDataSource<T>
    {
        public virtual T Fetch()
        {
            throw new System.NotImplementedException();
        }
        public virtual void Finish()
        {
            throw new System.NotImplementedException();
        }
        public virtual bool Synchronous { get; }
        public virtual Task<T> FetchAsync()
        {
            throw new System.NotImplementedException();
        }
        public virtual bool Dynamic { get; }
    }
}
