using System.Collections.Generic;

namespace Zenvimex.Core
{
    /// <summary>
    /// Diagnostic state of the application, as sent with an error event: the main thread's stack
    /// trace and any further diagnostic lines, each joined with new lines when sent.
    /// </summary>
    public partial class ApplicationSnapshot
    {
        public List<string> MainThreadTrace { get; set; }
        public List<string> DiagnosticInfo { get; set; }
    }
}
