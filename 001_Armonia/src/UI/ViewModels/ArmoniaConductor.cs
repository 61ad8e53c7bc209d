namespace Armonia.UI.ViewModels
{
    #region Using Directives

    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;

    #endregion Using Directives

    /// <summary>
    /// Base conductor (one active item) of the program's view models, with the same synchronous
    /// life cycle as <see cref="ArmoniaScreen"/> plus synchronous ActivateItem and DeactivateItem.
    /// </summary>
    public class ArmoniaConductor<T> : Conductor<T>.Collection.OneActive
        where T : class
    {
        #region Synchronous life cycle

        /// <summary>Called once, the first time the conductor is activated.</summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>Called each time the conductor is activated.</summary>
        protected virtual void OnActivate()
        {
        }

        /// <summary>Called each time the conductor is deactivated or closed.</summary>
        protected virtual void OnDeactivate(bool close)
        {
        }

        /// <summary>Asks whether the conductor and its items can close.</summary>
        public virtual void CanClose(Action<bool> callback)
        {
            base.CanCloseAsync(CancellationToken.None).ContinueWith(t => callback(t.Result), TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>Closes the conductor through its parent or its window.</summary>
        public void TryClose()
        {
            TryClose(null);
        }

        /// <summary>Closes the conductor with a dialog result.</summary>
        public void TryClose(bool? dialogResult)
        {
            _ = TryCloseAsync(dialogResult);
        }

        /// <summary>Makes <paramref name="item"/> the active item.</summary>
        public virtual void ActivateItem(T item)
        {
            _ = base.ActivateItemAsync(item, CancellationToken.None);
        }

        /// <summary>Deactivates <paramref name="item"/>, closing and removing it when <paramref name="close"/> is set.</summary>
        public virtual void DeactivateItem(T item, bool close = false)
        {
            _ = base.DeactivateItemAsync(item, close, CancellationToken.None);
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

        public override Task ActivateItemAsync(T item, CancellationToken cancellationToken = default)
        {
            ActivateItem(item);
            return Task.CompletedTask;
        }

        public override Task DeactivateItemAsync(T item, bool close, CancellationToken cancellationToken = default)
        {
            DeactivateItem(item, close);
            return Task.CompletedTask;
        }

        #endregion
    }
}
