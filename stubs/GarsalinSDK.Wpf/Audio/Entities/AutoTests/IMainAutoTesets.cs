// Stand-in for the vendor SDK's view that runs the automatic tests of its entity.
using System.Windows;

namespace GarsalinSDK.Audio.Entities.AutoTests
{
    /// <summary>A view that runs the automatic tests of its entity.</summary>
    public interface IMainAutoTesets
    {
        bool ExecuteAutoTest(AutoTestType type, FrameworkElement container);
    }
}
