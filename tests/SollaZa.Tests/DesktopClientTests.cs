/*
 * Starts the built service and drives it through the desktop program's SollaZaManager singleton.
 * Its status event fires asynchronously, so each check polls with ServiceRun.Assert. The child
 * count from /proc confirms that stop and run really end and start the child.
 */
using Armonia.ServicesManager;
using GarsalinSDK.Services.Enums;
using Xunit;

namespace SollaZa.Tests
{
    /// <summary>
    /// The desktop program's client of the service, as the Bootstrapper creates it.
    /// </summary>
    [Collection("service")]
    public class DesktopClientTests
    {
        [Fact]
        public void DesktopClientMirrorsTheStatusAndSwitchesTheServer()
        {
            using ServiceRun run = new ServiceRun();
            run.Start();
            SollaZaManager client = SollaZaManager.Istance;
            EnableStatus? changed = null;
            // Keeps only the last reported status, so each check sees the newest one.
            client.OnStatusChanged += (s, status) => changed = status;

            ServiceRun.Assert(() => client.IsServerRunning(), "the client does not read the server running");

            client.StopServer();
            ServiceRun.Assert(() => !client.IsServerRunning() && changed == EnableStatus.Disabled, "the client did not see the server stop");
            Assert.Empty(run.Children());

            client.RunServer();
            ServiceRun.Assert(() => client.IsServerRunning() && changed == EnableStatus.Enabled, "the client did not see the server start again");
            Assert.Single(run.Children());
        }
    }
}
