using System;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Starts an app through the host against a server stand-in that serves a setup variant of
    /// its data (stubs/Headend/data/setup/variants.json, chosen by HEADEND_SETUP).
    /// </summary>
    public static class SetupVariant
    {
        public static AndroidHost.Host Start(string app, string variant, params string[] launchExtras)
        {
            Environment.SetEnvironmentVariable("HEADEND_SETUP", variant);
            try
            {
                return AndroidHost.Host.Start(app, launchExtras);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HEADEND_SETUP", null);
            }
        }
    }
}
