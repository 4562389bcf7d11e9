/*
 * Content discovery image endpoint that adds no behavior beyond BaseEndPoint.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
    public class ZenvimexContentDiscoveryImageEndpoint : BaseEndPoint, IContentDiscoveryImageEndpoint
    { 
        public ZenvimexContentDiscoveryImageEndpoint()
        {

        }
    }

}
