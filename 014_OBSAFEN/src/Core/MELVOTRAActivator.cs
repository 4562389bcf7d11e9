namespace OBSAFEN.Core
{
    public partial class MELVOTRAActivator
    {
        public virtual bool CanResolve<T>()
        {
            throw new System.NotImplementedException();
        }
        public virtual T Resolve<T>()
        {
            throw new System.NotImplementedException();
        }
    }
}
