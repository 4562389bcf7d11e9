/*
 * Builds readable lines that describe the running process. It reports managed heap size and
 * collection counts from the GC, thread pool size and free workers, and the working set, thread
 * count and uptime of the current process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Phoenix.Core
{
    /// <summary>
    /// Reports the memory, garbage collections, threads and uptime of the process. Products
    /// derive from it to add their own measurements.
    /// </summary>
    public partial class PhxProfiler : IPhxProfiler
    {
        public virtual List<string> GenerateProfile()
        {
            var profile = new List<string>();
            // GetTotalMemory(false) reads the size without forcing a collection. Integer division
            // by 1024 turns 2047 bytes into 1 KB.
            profile.Add($"Managed memory: {GC.GetTotalMemory(false) / 1024} KB");
            profile.Add($"Collections: gen0 {GC.CollectionCount(0)}, gen1 {GC.CollectionCount(1)}, gen2 {GC.CollectionCount(2)}");

            int workerThreads;
            int completionThreads;
            ThreadPool.GetAvailableThreads(out workerThreads, out completionThreads);
            profile.Add($"Thread pool threads: {ThreadPool.ThreadCount}, available workers {workerThreads}");

            using (var process = Process.GetCurrentProcess())
            {
                profile.Add($"Working set: {process.WorkingSet64 / 1024} KB");
                profile.Add($"Process threads: {process.Threads.Count}");
                // Subtracts the local start time from local now and prints it in the constant
                // format. For example, one day, two hours, three minutes and 4.5 seconds prints as
                // 1.02:03:04.5000000.
                profile.Add($"Uptime: {DateTime.Now - process.StartTime:c}");
            }
            return profile;
        }
    }
}
