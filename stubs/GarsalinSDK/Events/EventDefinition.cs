// Stand-in for the vendor SDK's event definition: an event of the log, the group it belongs to and what raises it.
namespace GarsalinSDK.Events
{
    public abstract class EventDefinition
    {
        protected EventDefinition(string id, string groupId, EventDrivenCondition condition)
        {
            Id = id;
            GroupId = groupId;
            Condition = condition;
        }

        public string Id { get; }

        public string GroupId { get; }

        public EventDrivenCondition Condition { get; }

        public virtual Severity Severity => Severity.Success;

        public virtual bool CanBeGrouped() => true;

        public virtual bool ShowInActiveEvents() => true;
    }
}
