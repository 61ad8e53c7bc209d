/*
 * Copies the built service into a temporary folder and runs it with dotnet. The test waits on its
 * log, reads its child processes from /proc and stops it with SIGTERM. That makes it Linux-only.
 * Start must come before Children or Stop, and Start may be called again after Stop: the same
 * folder, and so the same log and serial files, are reused. ServiceClient talks to the running
 * service over the SDK client base and keeps the last published status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using GarsalinSDK.Services;
using GarsalinSDK.Services.Enums;
using GarsalinSDK.Services.Interfaces;
using SollaZaCommon;
using SollaZaCommon.Communication.Event.Server;

namespace SollaZa.Tests
{
    /// <summary>
    /// The built service, copied into a folder of its own and started as its users start it.
    /// </summary>
    internal sealed class ServiceRun : IDisposable
    {
        private Process m_process;

        public string Folder { get; }

        public string LogText => File.ReadAllText(Path.Combine(Folder, "Logs", "general.log"));

        public string SerialPath => Path.Combine(Folder, "serial");

        public ServiceRun()
        {
            // A fresh folder per run keeps the copies, logs and serial apart.
            Folder = Path.Combine(Path.GetTempPath(), "sollaza-" + Guid.NewGuid().ToString("N"));
            // The source folder comes from assembly metadata, and the relative layout is kept in
            // the copy.
            foreach (string file in Directory.GetFiles(Metadata("ServiceFolder"), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Folder, Path.GetRelativePath(Metadata("ServiceFolder"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// Starts the service; with <paramref name="withChild"/> the stand-in child is on the PATH.
        /// </summary>
        public void Start(bool withChild = true, string workingDirectory = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(Folder, "SollaZa.dll"))
            {
                WorkingDirectory = workingDirectory ?? Folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            if (withChild)
                info.Environment["PATH"] = Metadata("ChildFolder") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            m_process = Process.Start(info);
            // Standard output is redirected, so it is read asynchronously with an empty handler;
            // this keeps the pipe drained so the service never blocks writing to it.
            m_process.OutputDataReceived += (s, e) => { };
            m_process.BeginOutputReadLine();
            // Waits up to 10 s for the log file to exist and contain "running service".
            Assert(() => File.Exists(Path.Combine(Folder, "Logs", "general.log")) && LogText.Contains("running service"), "the service did not start");
        }

        /// <summary>
        /// The process ids of the service's children.
        /// </summary>
        public List<int> Children()
        {
            List<int> children = new List<int>();
            // Entries that are not processes, or that vanish while being read, throw and are
            // skipped by the catch. Before Start, m_process is null and every entry throws, so the
            // list is empty.
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                try
                {
                    string stat = File.ReadAllText(Path.Combine(dir, "stat"));
                    // A stat line reads "pid (comm) state ppid …", and comm may hold spaces or
                    // ')'. Cutting two characters past the last ')' turns "1234 (sh) S 1200 …"
                    // into fields "S", "1200".
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    // Zombies are left out, so a child that has exited but has not been reaped
                    // does not count.
                    if (fields[0] != "Z" && int.Parse(fields[1]) == m_process.Id)
                        children.Add(int.Parse(Path.GetFileName(dir)));
                }
                catch (Exception)
                {
                }
            }
            return children;
        }

        /// <summary>
        /// Stops the service the way the host stops it: SIGTERM.
        /// </summary>
        public void Stop()
        {
            // Returns early when never started or already exited, so Dispose after an explicit
            // Stop does nothing more.
            if (m_process == null || m_process.HasExited)
                return;
            // Signal 15 is SIGTERM; if the service is not gone within 15 s, Kill(true) ends it and
            // its descendants.
            kill(m_process.Id, 15);
            if (!m_process.WaitForExit(15000))
                m_process.Kill(true);
        }

        public void Dispose()
        {
            Stop();
            try
            {
                // An IOException while deleting is swallowed, so cleanup cannot fail a test.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The condition is polled every 50 ms, and an XunitException is thrown once the timeout
        /// has passed; an exception from the condition itself propagates.
        /// </summary>
        public static void Assert(Func<bool> condition, string message, int timeout = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeout)
                    throw new Xunit.Sdk.XunitException(message);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// First throws when no metadata attribute has the key.
        /// </summary>
        private static string Metadata(string key) =>
            typeof(ServiceRun).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;

        [DllImport("libc")]
        private static extern int kill(int pid, int signal);
    }

    /// <summary>
    /// A client of the service built on the SDK's client base, as the desktop program's is.
    /// </summary>
    internal sealed class ServiceClient : BaseServiceClientManager, IDisposable
    {
        /// <summary>
        /// Null until the first ServerStatus message arrives.
        /// </summary>
        private EnableStatus? m_status;

        public ServiceClient()
            : base(ServiceHelper.GetRequestEndpoint(), ServiceHelper.GetSubscriberEndpoint(), 2000, 100, 200, 30 * 1000)
        {
            // The handler is registered before Start.
            RegisterMessageHandler<ServerStatus>(MessageTags.ServerStatus, message => m_status = message.Param);
            Start();
        }

        /// <summary>
        /// Forgets the last status, so that the next one read is a new report.
        /// </summary>
        public void Forget() => m_status = null;

        /// <summary>
        /// A null status equals no EnableStatus, so this stays false after Forget until a new
        /// report arrives.
        /// </summary>
        public bool Reads(EnableStatus status) => m_status == status;

        public void Send(IServiceMessage message) => Enqueue(message);

        public void Dispose() => Stop();
    }
}
