using System.Collections.Generic;

namespace Phoenix.Core
{
    public class PhxProfiler
    {
        public virtual List<string> GenerateProfile()
        {
            throw new System.NotImplementedException();
        }
    }
}
