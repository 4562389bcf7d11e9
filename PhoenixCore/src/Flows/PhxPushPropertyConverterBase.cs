using System.Collections.Generic;

namespace Phoenix.Core
{
    public class PhxPushPropertyConverterBase<T>
    {
        public virtual IEnumerable<string> Convert()
        {
            throw new System.NotImplementedException();
        }
    }
}
