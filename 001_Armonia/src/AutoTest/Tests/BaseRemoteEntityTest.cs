/*
 * Resolves the remote entities a test works on into m_remoteEntities. With no ids, it takes every
 * remote entity the audio system currently knows and fails only when there are none. With ids,
 * every id must match a remote entity's UniqueId. If any id is missing, it runs one discovery,
 * waits WaitAfterDiscovery seconds and looks up all ids again, failing on the first one still
 * absent. AfterExecuteTest clears the list so each run resolves the entities again.
 */
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Collections.LinqOverrides;
using GarsalinSDK.Diagnostics.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace Armonia.AutoTest.Tests
{
    public abstract class BaseRemoteEntityTest : BaseTest
    {
        protected List<RemoteEntityWrapper> m_remoteEntities;
        public List<string> EntitiesIds { get; set; }
        /// <summary>
        /// Seconds to sleep after a discovery request before reading results. Defaults to 10.
        /// </summary>
        public int WaitAfterDiscovery { get; set; }
        protected BaseRemoteEntityTest()
        {
            m_remoteEntities = new List<RemoteEntityWrapper>();
            EntitiesIds = new List<string>();

            WaitAfterDiscovery = 10;
        }
        public override void AfterExecuteTest(Armonia.Model.Host host)
        {
            base.AfterExecuteTest(host);
            m_remoteEntities.Clear();
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            if (EntitiesIds.Any() == false)
            {
                foreach (var entity in host.AudioSystem.RemoteEntities) { m_remoteEntities.Add(entity); }

                if (m_remoteEntities.Any()) { return true; }

                AutoTestLogger.GetInstance().AddLog("No remote entity found." ,LogMessageType.Critical);
                return false;

            }

            var allFound = true;
            foreach (var entitiesId in EntitiesIds)
            {
                // Matching uses Equals on UniqueId. A duplicated id adds the same wrapper twice.
                var entity = host.AudioSystem.RemoteEntities.FirstOrDefault(x => x.UniqueId.Equals(entitiesId));
                if (entity != null) { m_remoteEntities.Add(entity); }
                else
                {
                    // False here means a discovery is needed: some id was not found.
                    allFound = false;
                    // Cleared so the second pass after discovery rebuilds the list without
                    // repeating the entries found in this pass.
                    m_remoteEntities.Clear();
                    break;
                }
            }
            if (allFound == false)
            {
                AutoTestLogger.GetInstance().AddLog("Some remote entities not found. Try to discover.", LogMessageType.Verbose);
                // Only one discovery is made. The wait after it is a fixed sleep, not a signal
                // that discovery has finished.
                host.AudioSystem.CommunicationManager.Discovery();

                Thread.Sleep(TimeSpan.FromSeconds(WaitAfterDiscovery));
                foreach (var entitiesId in EntitiesIds)
                {
                    var entity = host.AudioSystem.RemoteEntities.FirstOrDefault(x => x.UniqueId.Equals(entitiesId));
                    if (entity != null) { m_remoteEntities.Add(entity); }
                    else
                    {
                        AutoTestLogger.GetInstance().AddLog($"No remote entity dicovered for unique id {entitiesId}.", LogMessageType.Critical);
                        m_remoteEntities.Clear();
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
