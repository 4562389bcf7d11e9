namespace OBSAFEN.Core
{
    public partial class MELVOTRACoreAbstractPlayerFactory
    {
        protected virtual TPlayer ResolveType<TPlayer>(System.Type t)
        {
            throw new System.NotImplementedException();
        }
    }
}
