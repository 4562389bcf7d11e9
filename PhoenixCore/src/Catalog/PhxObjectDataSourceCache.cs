namespace Phoenix.Core.Carousels
{
    public partial class PhxObjectDataSourceCache<T1, T2>
    {
        public virtual bool Contains(T1 key)
        {
            throw new System.NotImplementedException();
        }
    }
}
