using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// Reports the state of the running app, one line a measurement, for diagnostics.
    /// </summary>
    public partial interface IPhxProfiler
    {
        List<string> GenerateProfile();
    }
}
