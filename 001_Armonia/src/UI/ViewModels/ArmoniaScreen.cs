namespace Armonia.UI.ViewModels
{
    #region Using Directives

    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;

    #endregion Using Directives

    /// <summary>
    /// Base screen of the program's view models. The view models override a synchronous life
    /// cycle (OnInitialize, OnActivate, OnDeactivate, CanClose, TryClose); each asynchronous hook
    /// of Caliburn.Micro calls its synchronous counterpart.
    /// </summary>
    public class ArmoniaScreen : Screen
    {
        #region Synchronous life cycle

        /// <summary>Called once, the first time the screen is activated.</summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>Called each time the screen is activated.</summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>Called each time the screen is deactivated or closed.</summary>
        protected virtual void OnDeactivate(bool close)
        {
        }

        /// <summary>Asks whether the screen can close; the answer goes to <paramref name="callback"/>.</summary>
        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>Closes the screen through its parent conductor or its window.</summary>
        public void TryClose()
        {
            TryClose(null);
        }

        /// <summary>Closes the screen with a dialog result.</summary>
        public void TryClose(bool? dialogResult)
        {
            _ = TryCloseAsync(dialogResult);
        }

        #endregion

        #region Caliburn.Micro hooks

        protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            await base.OnInitializeAsync(cancellationToken);
            OnInitialize();
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            OnActivate();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            OnDeactivate(close);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public override Task<bool> CanCloseAsync(CancellationToken cancellationToken = default)
        {
            var answer = new TaskCompletionSource<bool>();
            CanClose(answer.SetResult);
            return answer.Task;
        }

        #endregion
    }
}
