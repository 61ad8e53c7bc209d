/*
 * Each test copies and starts the built service through ServiceRun. Some also open a ServiceClient
 * to read the published status. Results are read from /proc children, the log, the serial file and
 * that status, mostly through polling asserts. Tests that Stop and Start again reuse one folder,
 * so the log and serial carry over between runs.
 */
using System.IO;
using System.Threading;
using GarsalinSDK.Services.Enums;
using SollaZaCommon.Communication.Command.Server;
using Xunit;

namespace SollaZa.Tests
{
    /// <summary>
    /// The service's jobs, through the built program. They share the service's fixed endpoints,
    /// so they run one at a time.
    /// </summary>
    [Collection("service")]
    public class ServiceTests
    {
        [Fact]
        public void StartRunsTheChildAndPublishesEnabled_StopEndsIt()
        {
            using ServiceRun run = new ServiceRun();
            using ServiceClient client = new ServiceClient();
            run.Start();

            // The pid is read after the poll, so it names the single running child.
            ServiceRun.Assert(() => run.Children().Count == 1, "the child is not running");
            ServiceRun.Assert(() => client.Reads(EnableStatus.Enabled), "the status does not read Enabled");
            int child = run.Children()[0];

            run.Stop();
            // Stop has returned, so the child must already be gone along with the service.
            Assert.False(Directory.Exists($"/proc/{child}"));
        }

        [Fact]
        public void RequestWithoutParameterChangesNothing()
        {
            using ServiceRun run = new ServiceRun();
            using ServiceClient client = new ServiceClient();
            run.Start();
            ServiceRun.Assert(() => run.Children().Count == 1, "the child is not running");
            int child = run.Children()[0];

            // An EnableServer without a parameter; the 1.5 s sleep lets it be handled, and Forget
            // makes only a status published afterwards count.
            client.Send(new EnableServer());
            Thread.Sleep(1500);
            client.Forget();
            ServiceRun.Assert(() => client.Reads(EnableStatus.Enabled), "the status does not read Enabled");
            // The same single child shows the request neither restarted nor added one.
            Assert.Equal(new[] { child }, run.Children());
        }

        [Fact]
        public void ChildThatExitsIsStartedAgain()
        {
            using ServiceRun run = new ServiceRun();
            run.Start();
            ServiceRun.Assert(() => run.Children().Count == 1, "the child is not running");
            int first = run.Children()[0];

            System.Diagnostics.Process.GetProcessById(first).Kill();
            // Exactly one child with a new pid means a replacement started, not a leftover.
            ServiceRun.Assert(() => run.Children() is { Count: 1 } children && children[0] != first, "the child was not started again");
        }

        [Fact]
        public void ChildThatWritesMuchOutputIsNotBlocked()
        {
            using ServiceRun run = new ServiceRun();
            string child = Path.Combine(run.Folder, "GarsalinArmoniaPlusServer.exe");
            // The script writes 1,000,000 bytes to stdout and stderr, more than a Linux pipe
            // buffer holds, before it creates "written". If the service left either stream unread,
            // the child would block first; exec sleep keeps it running as the child.
            File.WriteAllText(child, "#!/bin/sh\nhead -c 1000000 /dev/zero; head -c 1000000 /dev/zero >&2; touch written; exec sleep infinity\n");
#pragma warning disable CA1416 // the service tests run on Linux
            // Without the execute bit the file cannot be started as a program.
            File.SetUnixFileMode(child, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
#pragma warning restore CA1416
            run.Start(withChild: false);

            ServiceRun.Assert(() => File.Exists(Path.Combine(run.Folder, "written")), "the child is blocked on its output");
        }

        [Fact]
        public void SerialIsWrittenOnceAndKept()
        {
            using ServiceRun run = new ServiceRun();
            run.Start();
            ServiceRun.Assert(() => run.LogText.Contains("new serial"), "no serial was written");
            string serial = File.ReadAllText(run.SerialPath);
            // The serial must be exactly 32 lowercase hex digits and nothing else.
            Assert.Matches("^[0-9a-f]{32}$", serial);
            run.Stop();

            run.Start();
            ServiceRun.Assert(() => run.LogText.Contains("serial already exists"), "the serial was not looked up");
            Assert.Equal(serial, File.ReadAllText(run.SerialPath));
            // The log carries over from the first run, so one "new serial" proves the second run
            // wrote none.
            Assert.Equal(1, Count(run.LogText, "new serial"));
        }

        [Fact]
        public void MarkerFilesNextToTheExecutableAddLogFlags()
        {
            using ServiceRun run = new ServiceRun();
            // The working directory is a subfolder, so the markers are found beside the
            // executable, not in the current directory.
            string cwd = Directory.CreateDirectory(Path.Combine(run.Folder, "cwd")).FullName;
            File.WriteAllText(Path.Combine(run.Folder, "enableNetworkTraceLogs.bin"), "");
            File.WriteAllText(Path.Combine(run.Folder, "enableDeepLogs.bin"), "");
            run.Start(workingDirectory: cwd);

            // No polling is needed here: Start already waited for "running service", and this line
            // is expected by then.
            Assert.Contains("Enabled logs: DEFAULT, NETWORK_TRACE, DEEP_LOG", run.LogText);
            Assert.Contains($"running on path -> {run.Folder}", run.LogText);
        }

        [Fact]
        public void MissingChildAtStartIsLoggedAndPublishedDisabled()
        {
            using ServiceRun run = new ServiceRun();
            using ServiceClient client = new ServiceClient();
            run.Start(withChild: false);

            ServiceRun.Assert(() => run.LogText.Contains("Exception while starting server process"), "the failed start was not logged");
            client.Forget();
            ServiceRun.Assert(() => client.Reads(EnableStatus.Disabled), "the status does not read Disabled");
            Assert.Empty(run.Children());
        }

        /// <summary>
        /// Splitting "a x b x" on "x" gives 3 parts, so the count is 2.
        /// </summary>
        private static int Count(string text, string part) => text.Split(part).Length - 1;
    }
}
