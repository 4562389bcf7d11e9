// stubs/AndroidHost: the apps' server stand-in (stubs/Headend, built with the host) run as a child
// process on a free loopback port while the host runs (and for the tests of a class that call the
// server themselves).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace AndroidHost
{
    /// <summary>
    /// stubs/Headend's built Headend.dll started on a free loopback port; answering once made;
    /// stopped on Dispose or when this process ends.
    /// </summary>
    public sealed class HeadendProcess : IDisposable
    {
        readonly Process _process;
        readonly ConcurrentQueue<string> _output = new ConcurrentQueue<string>();
        readonly ConcurrentQueue<string> _unanswered = new ConcurrentQueue<string>();

        public HeadendProcess()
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
            _process.OutputDataReceived += (s, e) => Keep(e.Data);
            _process.ErrorDataReceived += (s, e) => Keep(e.Data);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Dispose();
            WaitUntilAnswering();
        }

        /// <summary>Such as http://127.0.0.1:5099 (no trailing slash).</summary>
        public string BaseAddress { get; }

        /// <summary>The requests the stand-in logged as served by nobody, in order.</summary>
        public IEnumerable<string> Unanswered => _unanswered;

        public void Dispose()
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

        void Keep(string line)
        {
            if (line == null)
            {
                return;
            }

            if (line.Contains("UNANSWERED"))
            {
                _unanswered.Enqueue(line);
            }

            _output.Enqueue(line);
            while (_output.Count > 50 && _output.TryDequeue(out _))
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
            throw new InvalidOperationException("The server stand-in did not start: " + string.Join("\n", _output));
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>stubs/Headend's build in the configuration and framework that this program was built in.</summary>
        static string HeadendDll()
        {
            var binDir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var root = binDir;
            while (root != null && !File.Exists(Path.Combine(root.FullName, "Zenvimex.sln")))
            {
                root = root.Parent;
            }

            var dll = root == null ? null : Path.Combine(root.FullName, "stubs", "Headend", "bin", binDir.Parent.Name, binDir.Name, "Headend.dll");
            if (dll == null || !File.Exists(dll))
            {
                throw new FileNotFoundException("The server stand-in (stubs/Headend) is not built", dll);
            }

            return dll;
        }
    }
}
