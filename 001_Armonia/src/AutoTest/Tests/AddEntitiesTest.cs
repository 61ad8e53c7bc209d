/*
 * Adds remote entities to the workspace and checks that memory returns close to its starting
 * level. Setup runs a discovery when nothing is known yet and removes any workspace entities that
 * match the requested ids. It then forces setup mode, undeploying first if the system is deployed,
 * lets the base class choose the remote entities, and records the starting memory. ExecuteTest
 * counts EntityAdded events and waits for all of them. ValidateTest fails on overtime or when
 * memory grew by more than MaxMemoryDifference.
 */
using Armonia.Model;
using Armonia.UI;
using Caliburn.Micro;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using GarsalinSDK.Extensions;
using GarsalinSDK.Utilities;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
namespace Armonia.AutoTest.Tests
{
    public class AddEntitiesTest : BaseRemoteEntityTest
    {
        /// <summary>
        /// Signalled by the EntityAdded handler once the count reaches the target, which releases
        /// the wait in ExecuteTest.
        /// </summary>
        private readonly AutoResetEvent m_autoReset = new(false);

        private int m_entitiesAddedd;
        private int m_entitiesToAdd;
        private double m_initialMemory;

        public int ValidationMaxTime { get; set; }
        public int MaxMemoryDifference { get; set; }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            // Entities that are not remoteable are ignored, so they never count toward the target.
            if (e.Entity is not RemoteableEntity entity) { return; }
            AutoTestLogger.GetInstance().AddLog($"Entity {entity.LinkId} addedd!" ,LogMessageType.Verbose);

            m_entitiesAddedd++;
            // Example: with 3 entities to add, the third event signals. Because the check is >=,
            // any later additions only signal again.
            if (m_entitiesAddedd >= m_entitiesToAdd) { m_autoReset.Set(); }
        }

        public override void AfterExecuteTest(Model.Host host)
        {
            base.AfterExecuteTest(host);
            // ExecuteTest subscribes on every run, so the handler must be removed here. Without
            // this, repeated runs would stack handlers and count each addition more than once.
            host.AudioSystem.EntityAdded -= AudioSystem_EntityAdded;
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            // Discovery goes through the shell only when there are neither requested ids nor known
            // remote entities. A fixed wait of WaitAfterDiscovery seconds follows.
            if (EntitiesIds.Any() == false && host.AudioSystem.RemoteEntities.Any() == false)
            {
                IoC.Get<UI.Shell.IShell>().DiscoveryRemoteEntities();

                Thread.Sleep(TimeSpan.FromSeconds(WaitAfterDiscovery));
            }
            // Workspace entities for the requested ids are removed so the test can add them again.
            // With no ids, nothing matches and nothing is removed.
            var toRemove = (from entity
                in host.AudioSystem.Entities.OfType<RemoteableEntity>()
                where entity.LinkId != null
                        && EntitiesIds.Contains(entity.LinkId)
                select entity).ToList();

            host.AudioSystem.RemoveEntities(toRemove);

            // Both async calls are blocked on synchronously, so setup mode is set before the base
            // class resolves the entities.
            if (SystemModeManager.Instance.IsCurrentSystemDeployed(out var deployedDevices))
            {
                GarsalinSDK.Audio.Entities.InstallSys.InstallationSystemManager
                    .Instance.ForceUndeploy(deployedDevices).GetAwaiter().GetResult();
            }
            SystemModeManager.Instance.TrySetSystemMode(GarsalinSDK.Audio.Entities.Enums.SystemMode.Setup).GetAwaiter().GetResult();

            // The base call fills m_remoteEntities. Memory is measured only after that call
            // succeeds.
            if (base.BeforeExecuteTest(host) == false) { return false; }

            PGC.Collect();
            m_initialMemory = Process.GetCurrentProcess().GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog($"Initial memory used: {m_initialMemory}Mb", LogMessageType.Verbose);

            return true;
        }

        public override void ExecuteTest(Model.Host host)
        {
            m_entitiesAddedd = 0;
            m_autoReset.Reset();
            m_entitiesToAdd = m_remoteEntities.Count;

            AutoTestLogger.GetInstance().AddLog($"{m_entitiesToAdd} Remote entity found! I'll try to add all.", LogMessageType.Verbose);
            host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;

            // When the chosen set is the whole remote list, the shell's add-all path is used.
            // Otherwise only the chosen wrappers are added.
            if (m_entitiesToAdd == host.AudioSystem.RemoteEntities.Count) { IoC.Get<UI.Shell.IShell>().AddAndLinkAll(RemoteEntitySortBy.Type); }
            else { IoC.Get<UI.Shell.IShell>().AddAndLink(m_remoteEntities.ToList()); }

            // The result of the wait is discarded. ValidateTest judges the run by Duration
            // instead.
            m_autoReset.WaitOne(TimeSpan.FromSeconds(ValidationMaxTime));
        }

        public override bool ValidateTest(Model.Host host)
        {
            if (Duration.TotalSeconds > ValidationMaxTime) { return false; }


            PGC.Collect();
            var endMemory = Process.GetCurrentProcess().GetUsedMemory();
            AutoTestLogger.GetInstance().AddLog($"End memory used: {endMemory}Mb" ,LogMessageType.Verbose);

            // Example: 180 at the start and 195 at the end gives 15. With MaxMemoryDifference 20,
            // the test passes and logs at Verbose. With 10, it fails and logs at Critical.
            var memoryDiff = endMemory - m_initialMemory;

            AutoTestLogger.GetInstance().AddLog($"{memoryDiff}Mb of memory not collected",
                memoryDiff <= MaxMemoryDifference ? LogMessageType.Verbose : LogMessageType.Critical);
            return memoryDiff <= MaxMemoryDifference;
        }
    }
}
