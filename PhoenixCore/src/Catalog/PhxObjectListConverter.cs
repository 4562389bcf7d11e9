using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core.Carousels
{
    public partial class PhxObjectListConverter<T1, T2>
    {
        public virtual Task<IEnumerable<T2>> ConvertAsync(T1 raw)
        {
            throw new System.NotImplementedException();
        }
        public virtual Task<T2> ConvertItemAsync(T1 raw, int position)
        {
            throw new System.NotImplementedException();
        }
        public virtual T2 ConvertItem(T1 raw, int position)
        {
            throw new System.NotImplementedException();
        }
        public virtual IEnumerable<T2> Convert(T1 raw)
        {
            throw new System.NotImplementedException();
        }
        protected virtual T2 CatalogItemForAsset(IPhxAsset asset, T1 contentGroup)
        {
            throw new System.NotImplementedException();
        }
        protected virtual T2 CreateCatalogItemViewModel(IPhxAsset asset)
        {
            throw new System.NotImplementedException();
        }
    }
}
