// Stand-in for the vendor SDK's synchronizable entity: an entity whose values are kept in step with a device. Plain stand-in.
using System;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Events;

namespace GarsalinSDK.Entities
{
    /// <summary>An entity whose values are kept in step with a device; a source of events, as the vendor's entities are.</summary>
    public class SynchronizableEntity : IEntity, ISupportEventDrivenCondition
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IEntityModel Model { get; set; }
        public string ContainerName => Name;

        /// <summary>The entity's values, as saved in its status.</summary>
        public BaseStatus Status { get; set; }

        public event GarsalinEventHandler RaiseEvent;

        /// <summary>Raises <see cref="RaiseEvent"/> with the event <paramref name="eventIdentifier"/> and its values.</summary>
        public void FireEvent(bool active, string eventIdentifier, params object[] values)
        {
            RaiseEvent?.Invoke(this, new GarsalinEvent(active, eventIdentifier, values));
        }

        public string GetLogInfos() => $"{Name} ({Model?.Name}, {Id})";

        /// <summary>The saved state of the entity: its name, id, model and values.</summary>
        public AudioSystemStatusEntity GetStatusTree(bool includeStatusProperties, StatusOperation statusOperation, string containerName = null)
        {
            return new AudioSystemStatusEntity { Id = Id.ToString(), Name = containerName ?? Name, ModelId = Model?.UniqueId, Status = Status };
        }

        /// <summary>Applies the values of a saved state of the same model; false for another model.</summary>
        public bool SetStatusTree(AudioSystemStatusEntity status, bool includeStatusProperties, bool setOnLocalHost = false, StatusOperation statusOperation = StatusOperation.Data)
        {
            if (!IsValidTarget(status))
                return false;
            Status = status.Status;
            return true;
        }

        /// <summary>True when the state was saved from an entity of the same model.</summary>
        public bool IsValidTarget(AudioSystemStatusEntity status, bool isActiveStateAware = false)
        {
            return status != null && status.ModelId == Model?.UniqueId;
        }

        /// <summary>Reads the device's values, or sends the local ones when <paramref name="sendLocal"/> is set; no device here.</summary>
        public void ForceSynchronization(bool sendLocal)
        {
        }
    }
}
