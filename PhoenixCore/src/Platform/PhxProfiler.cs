using System.Collections.Generic;

namespace Phoenix.Core
{
    public partial class PhxProfiler
    {
        public virtual List<string> GenerateProfile()
        {
            throw new System.NotImplementedException();
        }
    }
}
