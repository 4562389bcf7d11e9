/*
 * Rebuilds the MvvmCross container to the state the core expects. All singletons are cleared,
 * plugins are loaded, and test implementations of the main-thread dispatcher, platform properties
 * and application properties are registered. Reset returns the registered platform object so a
 * test can change its settable device id, nickname or form factor, which the core then reads
 * through the container.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Xunit;

// The MvvmCross container is process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Plays the Android setup's part for tests of the core: a fresh container with the messenger,
    /// a main-thread dispatcher that runs actions at once, and the platform and application
    /// properties the core resolves; the server's address is the environment's again.
    /// </summary>
    public static class CoreHost
    {
        public static TestPlatformProperties Reset()
        {
            // MvxSimpleIoCContainer.Initialize reuses an existing instance, so clearing singletons
            // first is what makes the container fresh.
            MvxSingleton.ClearAllSingletons();
            // Reading the base address again on each reset keeps an override set by one test from
            // carrying into the next.
            BaseEndPoint.BaseAddressOverride = Environment.GetEnvironmentVariable(BaseEndPoint.BaseAddressVariable);
            MvxSimpleIoCContainer.Initialize();
            // Plugins are loaded after the container exists, since they register into it.
            PluginLoader.Instance.EnsureLoaded();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(new ImmediateDispatcher());
            var platform = new TestPlatformProperties();
            Mvx.RegisterSingleton<IPlatformProperties>(platform);
            Mvx.RegisterSingleton<IApplicationProperties>(new TestApplicationProperties());
            return platform;
        }

        class ImmediateDispatcher : IMvxMainThreadDispatcher
        {
            /// <summary>
            /// Runs the action at once on the caller's thread and reports success. Exceptions from
            /// the action reach the caller whatever maskExceptions says.
            /// </summary>
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
            {
                action();
                return true;
            }
        }
    }

    public class TestPlatformProperties : IPlatformProperties
    {
        public string DeviceID { get; set; } = "test-device-1";
        public string DeviceNickName { get; set; } = "Test phone";
        public string DeviceModelNumber => "TP-1";
        public string DeviceManufacturer => "Test";
        public string DeviceClass => "phone";
        public string Device => "test";
        public string Firmware => "1";
        public string Serial => "0001";
        public string SetupVersion => "1";
        public string SecurityLevel => "L3";
        public string RssStatus => "";
        public OSEnvironment OS => OSEnvironment.Android;
        public string OSVersion => "13";
        public FormFactor DeviceFormFactor { get; set; } = FormFactor.Handset;
        public ConnectionType ConnectionType => ConnectionType.Wifi;
        public event EventHandler<OnConnectionTypeChangedEventArgs> onConnectionChanged;
    }

    public class TestApplicationProperties : IApplicationProperties
    {
        public string AppName => "Zenvimex Go";
        public string ProductName => "GO2";
        public string ReportableProductName => "Go";
        public ProductType ProductType => ProductType.GO2;
        public string Version => "5.0.0";
        public string VODSiteID => "296";
        public string LiveSiteID => "206";
        public bool SupportsOffline => false;
        public Task<List<string>> InstalledLinkedAppIds() => Task.FromResult(new List<string>());
    }
}
