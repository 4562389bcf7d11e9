using System.Collections.Generic;

namespace Phoenix.Core
{
    public partial class PhxPushPropertyConverterBase<T>
    {
        public virtual IEnumerable<string> Convert()
        {
            throw new System.NotImplementedException();
        }
    }
}
