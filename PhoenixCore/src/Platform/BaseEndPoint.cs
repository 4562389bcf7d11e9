namespace Phoenix.Core
{
    public partial class BaseEndPoint
    {
        public virtual string ServerBase(string customPath = "")
        {
            throw new System.NotImplementedException();
        }
        public virtual string SecureServerBase(string customPath = "")
        {
            throw new System.NotImplementedException();
        }
    }
}
