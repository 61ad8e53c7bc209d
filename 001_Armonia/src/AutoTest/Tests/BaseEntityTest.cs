/*
 * Base for tests that act on entities already placed in the workspace, collected into m_entities.
 * With no requested ids, it takes every remoteable workspace entity that finishes initializing.
 * With ids, it first looks for all of them in the workspace. If any is missing or stuck, it asks
 * the remote-entity base class to resolve the wrappers, then reuses or adds each one through the
 * shell. IsInitialized polls an entity's busy and initializing flags with fixed sleeps, and a
 * failure during adding clears both lists.
 */
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace Armonia.AutoTest.Tests
{
    public abstract class BaseEntityTest : BaseRemoteEntityTest
    {
        /// <summary>
        /// Seconds slept between busy checks and after each add through the shell.
        /// </summary>
        private const int WAIT_TIME = 10;

        protected List<RemoteableEntity> m_entities;
        protected BaseEntityTest()
        {
            m_entities = new List<RemoteableEntity>();
        }

        /// <summary>
        /// Checks the flags up to four times, with a sleep of WAIT_TIME seconds after each of the
        /// first three failed checks. A stuck entity therefore blocks for about 30 seconds before
        /// returning false. An entity that is ready at once returns true without sleeping.
        /// </summary>
        public static bool IsInitialized(RemoteableEntity entity)
        {
            int attempt = 0;
            while (entity.IsInitializing || entity.IsBusy)
            {
                if (attempt >= 3)
                {
                    AutoTestLogger.GetInstance().AddLog($"Entity {entity.UniqueId} still busy or inizializing", LogMessageType.Critical);
                    return false;
                }
                attempt++;
                AutoTestLogger.GetInstance().AddLog($"Entity {entity.UniqueId} is initializing or busy. Waiting {WAIT_TIME}s then retry. Attempt: {attempt}" ,LogMessageType.Verbose);
                Thread.Sleep(TimeSpan.FromSeconds(WAIT_TIME));
            }
            return true;
        }

        /// <summary>
        /// Adds the wrapper through the shell, waits WAIT_TIME seconds, then looks for the
        /// workspace entity whose LinkId equals the wrapper's UniqueId. Returns false if no entity
        /// appeared or if it never finishes initializing. The found entity is still set in the out
        /// parameter when initialization fails.
        /// </summary>
        private bool tryAddAndInitialize(IAudioPluginHost host, RemoteEntityWrapper wrapper,out RemoteableEntity entity)
        {
            Caliburn.Micro.IoC.Get<UI.Shell.IShell>().AddAndLink(wrapper);
            Thread.Sleep(TimeSpan.FromSeconds(WAIT_TIME));

            entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(wrapper.UniqueId));

            if (entity != null) { return IsInitialized(entity); }

            AutoTestLogger.GetInstance().AddLog($"Can't add entity for unique id {wrapper.UniqueId}.", LogMessageType.Critical);
            return false;
        }

        public override void AfterExecuteTest(Model.Host host)
        {
            base.AfterExecuteTest(host);
            // Cleared after the base cleanup so the next repetition starts from an empty list.
            m_entities.Clear();
        }

        public override bool BeforeExecuteTest(Model.Host host)
        {
            // Busy entities are skipped rather than failing the setup. Each one can cost about 30
            // seconds of waiting.
            if (EntitiesIds.Any() == false)
            {
                foreach (var entity in host.AudioSystem.Entities.OfType<RemoteableEntity>())
                {
                    if (IsInitialized(entity)) { m_entities.Add(entity); }
                }

                if (m_entities.Any()) { return true; }

                AutoTestLogger.GetInstance().AddLog("No entity found!" ,LogMessageType.Critical);
                return false;

            }

            // Fast path: if every id is in the workspace and ready, the base class is never
            // called, so m_remoteEntities stays empty for this run.
            var needAdd = false;
            foreach (var entitiesId in EntitiesIds)
            {
                var entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(entitiesId));
                if (entity == null || IsInitialized(entity) == false)
                {
                    needAdd = true;
                    // The partial list is discarded because the path below rebuilds m_entities
                    // from the start.
                    m_entities.Clear();
                    break;
                }
                m_entities.Add(entity);
            }
            if (needAdd == false) { return true; }

            AutoTestLogger.GetInstance().AddLog("Some entities are missing in the workspace. Try to add." ,LogMessageType.Verbose);
            // The base call resolves each id to a discovered wrapper and runs a discovery if
            // needed. If it fails, setup ends before anything is added.
            if (base.BeforeExecuteTest(host) == false) { return false; }
            foreach (var remoteEntity in m_remoteEntities.ToList())
            {
                var entity = host.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.LinkId != null && x.LinkId.Equals(remoteEntity.UniqueId));
                if (entity != null)
                {
                    // An entity already in the workspace must also have finished initializing.
                    if (IsInitialized(entity) == false)
                    {
                        m_entities.Clear();
                        m_remoteEntities.Clear();
                        return false;
                    }
                    m_entities.Add(entity);
                }
                else
                {
                    AutoTestLogger.GetInstance().AddLog($"Entity {remoteEntity.UniqueId} is missing in the workspace. Try to add." ,LogMessageType.Verbose);
                    // On any failure, both lists are cleared so the next run does not start with
                    // stale entries.
                    if (tryAddAndInitialize(host, remoteEntity, out entity) == false)
                    {
                        m_entities.Clear();
                        m_remoteEntities.Clear();
                        return false;
                    }
                    m_entities.Add(entity);
                    AutoTestLogger.GetInstance().AddLog($"Entity {remoteEntity.UniqueId} added" ,LogMessageType.Verbose);
                }
            }

            AutoTestLogger.GetInstance().AddLog("All requested entities added" ,LogMessageType.Verbose);
            return true;
        }
    }
}
