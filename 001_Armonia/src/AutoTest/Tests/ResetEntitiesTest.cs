/*
 * Resets the status tree of each selected entity inside a system busy operation, waits
 * MaxResetTime seconds, and then checks that all entities are initialized again. ValidateTest
 * passes only when none were found uninitialized.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Armonia.Model;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.AutoTests;
using GarsalinSDK.Audio.EntitiesV3.AutoTests;
using GarsalinSDK.Audio.Model;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Components;
using GarsalinSDK.Extensions;
using GarsalinSDK.Utilities;
using Caliburn.Micro;

namespace Armonia.AutoTest.Tests
{
    public class ResetEntitiesTest : BaseEntityTest
    {
        public int MaxResetTime { get; set; }
        /// <summary>
        /// Entities are added on every run and the list is never cleared within this class.
        /// </summary>
        private readonly List<RemoteableEntity> m_resettedEntities;
        private bool m_failInitialize;

        public ResetEntitiesTest()
        {
            MaxResetTime = 15;
            m_resettedEntities = new List<RemoteableEntity>();
        }

        public override void ExecuteTest(Host host)
        {
            // Reset per run so a previous failure does not carry over.
            m_resettedEntities.AddRange(m_entities);
            m_failInitialize = false;

            IAudioSystemManagementService management = IoC.Get<IAudioSystemManagementService>();

            // All resets are issued inside one busy operation; the lambda always returns true, so
            // reset outcomes are judged only by the initialization check after the wait.
            management.DoSystemBusyOperation(true, () =>
            {
                foreach (RemoteableEntity valueEntity in m_entities)
                {
                    management.ResetEntityStatusTree(valueEntity, false, true);
                }

                return true;
            });
            
            // Waits MaxResetTime seconds for the entities to come back before checking them.
            Thread.Sleep(TimeSpan.FromSeconds(MaxResetTime));

            foreach (RemoteableEntity entity in m_entities)
            {
                // Stops at the first uninitialized entity; the rest are not checked.
                if (!IsInitialized(entity))
                {
                    m_failInitialize = true;
                    return;
                }
            }
        }

        public override bool ValidateTest(Host host)
        {
            return !m_failInitialize;
        }
    }
}
