using System;

namespace Phoenix.Core
{
    /// <summary>
    /// The host's hook for exceptions nothing caught.
    /// </summary>
    public partial interface IAppDomainWrapper
    {
        event EventHandler<UnhandledExceptionWrapperArgs> UnhandledException;
    }
}
