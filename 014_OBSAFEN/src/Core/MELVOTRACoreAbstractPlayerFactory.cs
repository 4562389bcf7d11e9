namespace OBSAFEN.Core
{
    public class MELVOTRACoreAbstractPlayerFactory
    {
        protected virtual TPlayer ResolveType<TPlayer>(System.Type t)
        {
            throw new System.NotImplementedException();
        }
    }
}
