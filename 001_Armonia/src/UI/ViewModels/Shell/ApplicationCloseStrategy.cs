namespace Armonia.UI.ViewModels.Shell
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;

    /// <summary>
    /// Close strategy of the application's panes: the shell alone asks the user before closing,
    /// so every pane closes without being asked.
    /// </summary>
    public class ApplicationCloseStrategy<T> : ICloseStrategy<T>
    {
        public Task<ICloseResult<T>> ExecuteAsync(IEnumerable<T> toClose, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<ICloseResult<T>>(new CloseResult<T>(true, toClose));
        }
    }
}
