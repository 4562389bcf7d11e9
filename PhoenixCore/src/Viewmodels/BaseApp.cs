namespace Phoenix.Core
{
    public partial class BaseApp
    {
        protected virtual void FillFlowFactory(IFlowFactory flowFactory)
        {
            throw new System.NotImplementedException();
        }
        public virtual void Initialize()
        {
            throw new System.NotImplementedException();
        }
    }
}
