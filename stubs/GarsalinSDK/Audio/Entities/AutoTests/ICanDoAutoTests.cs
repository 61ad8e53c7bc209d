// Stand-in for the vendor SDK's entity that runs its own automatic tests.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.AutoTests
{
    /// <summary>An entity that runs its own automatic tests.</summary>
    public interface ICanDoAutoTests
    {
        bool ExecuteAutoTest(AutoTestType type, Dictionary<string, object> values);
    }
}
