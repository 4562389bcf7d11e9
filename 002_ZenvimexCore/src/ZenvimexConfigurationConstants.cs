/*
 * Holds compile-time string constants grouped under nested static classes.
 */
namespace Zenvimex.Core
{
    public static class ZenvimexConfigurationConstants
    {
        public static class App
        {
            /// <summary>
            /// As a const, callers embed this value when they compile.
            /// </summary>
            public const string DefaultChromecastApplicationID = "YOUR_CHROMECAST_APP_ID";
        }
    }
}
