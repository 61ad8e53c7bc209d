// Stand-in for the vendor SDK's delayed dispatcher call.
using System;
using System.Windows.Threading;

namespace GarsalinSDK.Windows.Threading
{
    /// <summary>Runs an action on a dispatcher after a delay.</summary>
    public static class DispatcherDelayedCall
    {
        /// <summary>Runs the action once on the dispatcher when the delay has passed.</summary>
        public static void Invoke(Action action, TimeSpan delay, Dispatcher dispatcher)
        {
            var timer = new DispatcherTimer(DispatcherPriority.Normal, dispatcher) { Interval = delay };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
