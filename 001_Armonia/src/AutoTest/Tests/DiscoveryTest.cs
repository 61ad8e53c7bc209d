/*
 * Times how long a discovery takes to bring a given number of remote entities to the connected
 * state. Setup removes and unlinks everything through the shell when remote entities exist, then
 * waits WaitAfterClearAll seconds. ExecuteTest subscribes to RemoteEntityFound, starts a discovery
 * and waits up to ValidationMaxTime seconds. Each found entity gets Connected and Disconnected
 * handlers that keep a running count, and the wait is released once the count reaches
 * ExpectedDevices. Cleanup removes all of these handlers again.
 */
using Armonia.UI.Shell;
using Caliburn.Micro;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Network;
using GarsalinSDK.Network.EventArguments;
using System;
using System.Threading;

namespace Armonia.AutoTest.Tests
{
    public class DiscoveryTest : BaseTest
    {
        private readonly AutoResetEvent m_autoReset = new(false);

        private int m_connectedEntities;
        public int ValidationMaxTime { get; set; }
        /// <summary>
        /// return true if remote entity found is equal exspectance or greather than
        /// </summary>
        public int ExpectedDevices { get; set; }

        /// <summary>
        /// Time to wait after clear workspace before execute test
        /// </summary>
        public int WaitAfterClearAll { get; set; }

        private void CommunicationManager_RemoteEntityFound(object sender, RemoteEntityFoundEventArgs e)
        {
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} found!",LogMessageType.Verbose);

            // Removing before adding keeps a single handler pair per entity, even when the same
            // entity is reported as found more than once. This stops a connection from being
            // counted twice.
            e.Entity.Connected -= Entity_Connected;
            e.Entity.Disconnected -= Entity_Disconnected;
            e.Entity.Connected += Entity_Connected;
            e.Entity.Disconnected += Entity_Disconnected;

        }

        private void Entity_Disconnected(object sender, RemoteEntityDisconnectedEventArgs e)
        {
            m_connectedEntities--;
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} disconnected! Now are {m_connectedEntities} entities connected." ,LogMessageType.Verbose);
        }

        private void Entity_Connected(object sender, RemoteEntityConnectedEventArgs e)
        {
            m_connectedEntities++;
            AutoTestLogger.GetInstance().AddLog($"Remote entity {e.Entity.CommunicationId} connected! Now are {m_connectedEntities} entities connected." ,LogMessageType.Verbose);
            // Example: with ExpectedDevices 3, the third connection signals. A disconnect in
            // between lowers the count, so a fourth connection is then needed.
            if (m_connectedEntities >= ExpectedDevices) { m_autoReset.Set(); }
        }


        public override void AfterExecuteTest(Armonia.Model.Host host)
        {
            host.AudioSystem.CommunicationManager.RemoteEntityFound -= CommunicationManager_RemoteEntityFound;
            foreach (var entity in host.AudioSystem.CommunicationManager.RemoteEntities)
            {
                entity.Connected -= Entity_Connected;
                entity.Disconnected -= Entity_Disconnected;
            }
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            if (host.AudioSystem.CommunicationManager.RemoteEntities.Count > 0)
            {
                IoC.Get<IShell>().RemoveAndUnlinkAll();
                Thread.Sleep(TimeSpan.FromSeconds(WaitAfterClearAll));
            }

            return true;
        }

        public override void ExecuteTest(Model.Host host)
        {
            // The count and signal are reset on each run, because a signal set after a previous
            // timed-out wait would otherwise release this wait at once.
            m_connectedEntities = 0;
            m_autoReset.Reset();

            host.AudioSystem.CommunicationManager.RemoteEntityFound += CommunicationManager_RemoteEntityFound;
            host.AudioSystem.CommunicationManager.Discovery();
            m_autoReset.WaitOne(TimeSpan.FromSeconds(ValidationMaxTime));

        }

        public override bool ValidateTest(Model.Host host)
        {
            // Passes only when Duration is strictly below ValidationMaxTime. The connected count
            // is not checked here.
            return Duration.TotalSeconds < ValidationMaxTime;
        }
    }
}
