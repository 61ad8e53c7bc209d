// Stand-in for the vendor SDK's contract of a provider of event definitions.
using System.Collections.Generic;

namespace GarsalinSDK.Events.Interfaces
{
    public interface IEventDefinitionProvider
    {
        IEnumerable<EventDefinition> GetEventDefinitions();
    }
}
