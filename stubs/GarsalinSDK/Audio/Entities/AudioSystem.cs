// Stand-in for the vendor SDK's audio system: the workspace of entities, devices and features. Plain stand-in that holds the entities added to it.
using System;
using System.Collections.Generic;
using GarsalinSDK.Audio.Entities.Features;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Speakers;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Entities;
using GarsalinSDK.Network;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>
    /// The audio system: entities of the workspace, devices found on the network and features.
    /// This stand-in holds plain lists and talks to no device.
    /// </summary>
    public class AudioSystem : BaseEntitySystem, IDisposable
    {
        public AudioSystem(TimeSpan defaultTimeout, TimeSpan discoveryDelay, int defaultRetries, int messageQueueLength)
        { }

        public string Name { get; set; }
        public List<IEntity> Entities { get; } = new List<IEntity>();
        public List<RemoteEntityWrapper> RemoteEntities { get; } = new List<RemoteEntityWrapper>();
        public List<Feature> Features { get; } = new List<Feature>();
        public CommunicationManager CommunicationManager { get; } = new CommunicationManager();
        public EntityModelManager ModelManager { get; } = new EntityModelManager();
        public IModificationManager ModificationManager { get; } = new ModificationManager();

        public event EventHandler<EntityAddedEventArgs> EntityAdded;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        public event EventHandler<(RemoteEntityWrapper oldEntity, RemoteEntityWrapper newEntity)> EasySwapFailed;
        public event EventHandler<(RemoteEntityWrapper oldEntity, RemoteEntityWrapper newEntity)> EasySwapSucceeded;
        public event EventHandler<AudioSystemResettedEventArgs> Resetted;
        public event EventHandler<EntityUnhandledExceptionEventArgs> OperationExecuteUnhandledException;

        /// <summary>Removes every entity (raising <see cref="EntityRemoved"/>) and feature.</summary>
        public void Reset()
        {
            RemoveEntities(Entities);
            Features.Clear();
            Resetted?.Invoke(this, new AudioSystemResettedEventArgs());
        }

        /// <summary>Removes an entity; false when it was not in the system.</summary>
        public bool RemoveEntity(IEntity entity)
        {
            lock (Entities)
            {
                if (!Entities.Remove(entity))
                    return false;
            }
            EntityRemoved?.Invoke(this, new EntityRemovedEventArgs(entity));
            return true;
        }

        public void RemoveEntities(IEnumerable<IEntity> entities)
        {
            List<IEntity> removed;
            lock (Entities)
                removed = new List<IEntity>(entities);
            foreach (var entity in removed)
                RemoveEntity(entity);
        }

        /// <summary>
        /// Creates the entity saved in <paramref name="status"/> with its id, name, model and values,
        /// holds it and raises <see cref="EntityAdded"/>. A model that is not installed is kept by its id.
        /// The loaders add entities from several threads at once, so the list is changed under its lock.
        /// </summary>
        public bool AddEntity(AudioSystemStatusEntity status, StatusOperation operation)
        {
            var entity = new RemoteableEntity
            {
                Id = Guid.Parse(status.Id),
                Name = status.Name,
                Model = ModelManager.GetModel(status.ModelId) ?? new SavedModel(status.ModelId),
                Status = status.Status,
            };
            lock (Entities)
                Entities.Add(entity);
            EntityAdded?.Invoke(this, new EntityAddedEventArgs(entity));
            return true;
        }

        /// <summary>Applies a loaded project status. Nothing to apply in this stand-in.</summary>
        public void SetStatus(AudioSystemStatus status, StatusOperation operation)
        { }

        /// <summary>Applies the saved status of a feature; false when no such feature exists.</summary>
        public bool SetFeatureStatus(BaseStatus status, bool isTemplate)
        {
            return false;
        }

        public void RestoreSpeaker(ISpeaker speaker, List<Pair<string, string>> mapping)
        { }

        public void RestoreGroup(IGroup group, List<Pair<string, string>> mapping)
        { }

        public void RestoreZone(IZone zone, List<Pair<string, string>> mapping)
        { }

        public void RestoreSubZones(IZone zone, List<Pair<string, string>> mapping)
        { }

        /// <summary>Links an entity to a device again; false when the device is unknown.</summary>
        public bool RestoreRemoteEntityLinks(string entityGuid, string uniqueId)
        {
            return false;
        }

        public static AudioSystemStatusEntity GetEntityRepresentation(IEntity entity, StatusOperation operation)
        {
            if (entity is SynchronizableEntity synchronizable)
                return synchronizable.GetStatusTree(true, operation);
            return new AudioSystemStatusEntity { Id = entity.Id.ToString(), Name = entity.Name };
        }

        public static BaseStatus GetFeatureRepresentation(Feature feature, StatusOperation operation)
        {
            return new BaseStatus { Id = feature.Id.ToString() };
        }

        public static List<AudioSystemStatusRemoteEntity> GetRemoteEntitiesRepresentation(RemoteEntityWrapper remoteEntity, StatusOperation operation)
        {
            return new List<AudioSystemStatusRemoteEntity>
            {
                new AudioSystemStatusRemoteEntity { UniqueId = remoteEntity.UniqueId, EntityGuid = remoteEntity.Entity?.Id.ToString() }
            };
        }

        public void Dispose()
        { }

        /// <summary>The model of an entity whose model is not installed, known by its id alone.</summary>
        private sealed class SavedModel : IEntityModel
        {
            public SavedModel(string uniqueId)
            {
                UniqueId = uniqueId;
            }

            public string Name => UniqueId;
            public string UniqueId { get; }

            public IEntity CreateEntity(Guid id) => new RemoteableEntity { Id = id, Model = this };
        }
    }
}
