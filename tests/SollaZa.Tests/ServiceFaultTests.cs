using System.IO;
using Xunit;

namespace SollaZa.Tests
{
    /// <summary>
    /// The service's child server, found by its bare name in the service's working directory.
    /// </summary>
    [Collection("service")]
    public class ServiceFaultTests
    {
        [Fact]
        public void ChildThatWritesMuchOutputIsNotBlocked()
        {
            using ServiceRun run = new ServiceRun();
            string child = Path.Combine(run.Folder, "GarsalinArmoniaPlusServer.exe");
            File.WriteAllText(child, "#!/bin/sh\nhead -c 1000000 /dev/zero; head -c 1000000 /dev/zero >&2; touch written; exec sleep infinity\n");
#pragma warning disable CA1416 // the service tests run on Linux
            File.SetUnixFileMode(child, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
#pragma warning restore CA1416
            run.Start(withChild: false);

            ServiceRun.Assert(() => File.Exists(Path.Combine(run.Folder, "written")), "the child is blocked on its output");
        }
    }
}
