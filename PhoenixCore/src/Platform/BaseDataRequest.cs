using System.Net.Http;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    public partial class BaseDataRequest
    {
        public virtual Task<HttpResponseMessage> GetAsync(LogLevel logLevel = LogLevel.Info)
        {
            throw new System.NotImplementedException();
        }
    }
}
