// Stand-in for the vendor SDK's task factory extension that runs work on the WPF UI thread.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace GarsalinSDK.Extensions
{
    /// <summary>Task factory helpers bound to the WPF UI thread.</summary>
    public static class UiTaskFactoryExtensions
    {
        /// <summary>Queues the action on the UI thread, after the work already queued there.</summary>
        public static Task StartOnNextUiCycle(this TaskFactory factory, Action action)
        {
            var dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            return dispatcher.BeginInvoke(action, DispatcherPriority.Background).Task;
        }

        /// <summary>Queues the action on the UI thread once <paramref name="delay"/> milliseconds have passed.</summary>
        public static Task StartOnNextUiCycle(this TaskFactory factory, Action action, int delay)
        {
            var dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            return Task.Delay(delay).ContinueWith(_ => dispatcher.BeginInvoke(action, DispatcherPriority.Background).Task).Unwrap();
        }
    }
}
