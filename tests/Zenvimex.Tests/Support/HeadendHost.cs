using System;
using System.IO;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Plays the Go app's part around ZenvimexCoreApp against the stand-in: the Android setup's
    /// registrations (hashers, HTTP client factory, behaviours, folders, archives, alarms), 003's endpoint
    /// (its host and path, with the base address pointed at the stand-in), then the core app's own
    /// Initialize. The stand-in is the host's (a class fixture: one process for a test class).
    /// </summary>
    public static partial class HeadendHost
    {
        /// <summary>The app's files during the tests of this process, deleted when it ends.</summary>
        static readonly string FilesFolder = Path.Combine(Path.GetTempPath(), "zenvimex-headend-tests-" + Guid.NewGuid().ToString("N"));

        static HeadendHost()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                try
                {
                    Directory.Delete(FilesFolder, true);
                }
                catch (IOException)
                {
                    // Never made, or a file still open on a worker thread.
                }
            };
        }

        public static TestPlatformProperties Start(AndroidHost.HeadendProcess server)
        {
            var platform = RegisterSetup(server);
            new GoApp().Initialize();
            return platform;
        }

        /// <summary>The Android setup's registrations that the core resolves, pointed at the stand-in.</summary>
        static TestPlatformProperties RegisterSetup(AndroidHost.HeadendProcess server)
        {
            var platform = CoreHost.Reset();
            BaseEndPoint.BaseAddressOverride = server.BaseAddress;

            Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
            Mvx.RegisterSingleton<ISpecialFoldersService>(new TempFolders(FilesFolder));
            Mvx.RegisterSingleton<ISHA1Hasher>(new SHA1Hasher());
            Mvx.RegisterSingleton<IMD5Hasher>(new MD5Hasher());
            Mvx.RegisterSingleton<IHttpClientFactory>(new BaseHttpClientFactory());
            return platform;
        }

        /// <summary>The location step of 003's ZenvimexApp; the rest is ZenvimexCoreApp's own.</summary>
        class GoApp : ZenvimexCoreApp
        {
            protected override void InitializeAppLocation()
            {
                IEndPoint endPoint = new BaseEndPoint();
                endPoint.Host = "stream-sw.mobileplayer.example/";
                endPoint.Path = "go-mobile-440/";
                Mvx.RegisterSingleton<IEndPoint>(endPoint);
                Mvx.LazyConstructAndRegisterSingleton<IConfigSettings, StubConfigSettings>();
            }
        }

        /// <summary>Fresh folders for every start, so no stored state carries over.</summary>
        class TempFolders : ISpecialFoldersService
        {
            readonly string _root;

            public TempFolders(string parent)
            {
                _root = Path.Combine(parent, Guid.NewGuid().ToString("N"));
            }

            public string GetOrCreateSpecialFolderPath(SpecialFolderType folderType)
            {
                return Directory.CreateDirectory(Path.Combine(_root, folderType.ToString())).FullName;
            }

            public void PreventFileBackup(string fileName)
            {
            }
        }
    }
}
