using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.Core;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// The headend stand-in (stubs/Headend, built with the tests) run as a child process on a free
    /// loopback port for the tests of one class; its output is kept, and it is stopped at the end.
    /// </summary>
    public sealed class HeadendServer : IDisposable
    {
        readonly Process _process;
        readonly ConcurrentQueue<string> _output = new ConcurrentQueue<string>();

        public HeadendServer()
        {
            var port = FreePort();
            BaseAddress = "http://127.0.0.1:" + port;
            var dll = HeadendDll();
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(dll);
            start.ArgumentList.Add(port.ToString());
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) _output.Enqueue(e.Data); };
            _process.ErrorDataReceived += (s, e) => { if (e.Data != null) _output.Enqueue(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Also stopped when the test run ends or crashes without disposing the fixture.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Stop();
            WaitUntilAnswering();
        }

        /// <summary>The stand-in's address, such as http://127.0.0.1:5099 (no trailing slash).</summary>
        public string BaseAddress { get; }

        /// <summary>A folder for the app's files during these tests, deleted at the end.</summary>
        public string FilesFolder { get; } = Path.Combine(Path.GetTempPath(), "zenvimex-headend-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The paths the stand-in logged as served by nobody.</summary>
        public IEnumerable<string> Unanswered => _output.Where(line => line.Contains("UNANSWERED"));

        public void Dispose()
        {
            Stop();
            BaseEndPoint.BaseAddressOverride = Environment.GetEnvironmentVariable(BaseEndPoint.BaseAddressVariable);
            if (Directory.Exists(FilesFolder))
            {
                Directory.Delete(FilesFolder, true);
            }
        }

        void Stop()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.Kill(entireProcessTree: true);
                    _process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        void WaitUntilAnswering()
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
            {
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < deadline && !_process.HasExited)
                {
                    try
                    {
                        if (client.GetAsync(BaseAddress + "/cacheVersion.php").Result.IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(100);
                }
            }
            Dispose();
            throw new InvalidOperationException("The headend stand-in did not start: " + string.Join("\n", _output));
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>stubs/Headend's build in the configuration the tests were built in.</summary>
        static string HeadendDll()
        {
            var testDir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var framework = testDir.Name;
            var configuration = testDir.Parent.Name;
            var root = testDir;
            while (root != null && !File.Exists(Path.Combine(root.FullName, "Zenvimex.sln")))
            {
                root = root.Parent;
            }
            var dll = Path.Combine(root.FullName, "stubs", "Headend", "bin", configuration, framework, "Headend.dll");
            if (!File.Exists(dll))
            {
                throw new FileNotFoundException("The headend stand-in is not built", dll);
            }
            return dll;
        }
    }

    /// <summary>
    /// Plays the Go app's part around ZenvimexCoreApp against the stand-in: the Android setup's
    /// registrations (hashers, HTTP client factory, behaviours, folders, archives, alarms), 003's endpoint
    /// (its host and path, with the base address pointed at the stand-in), then the core app's own
    /// Initialize.
    /// </summary>
    public static partial class HeadendHost
    {
        public static TestPlatformProperties Start(HeadendServer server)
        {
            var platform = RegisterSetup(server);
            new GoApp().Initialize();
            return platform;
        }

        /// <summary>The Android setup's registrations that the core resolves, pointed at the stand-in.</summary>
        static TestPlatformProperties RegisterSetup(HeadendServer server)
        {
            var platform = CoreHost.Reset();
            BaseEndPoint.BaseAddressOverride = server.BaseAddress;

            Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
            Mvx.RegisterSingleton<ISpecialFoldersService>(new TempFolders(server.FilesFolder));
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
