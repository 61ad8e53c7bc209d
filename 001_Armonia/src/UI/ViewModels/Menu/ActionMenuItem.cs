namespace Armonia.UI.ViewModels.Menu
{
    using System;
    using System.Windows.Input;
    using Caliburn.Micro;

    /// <summary>
    /// A menu item that runs an action when its guard allows it.
    /// </summary>
    public class ActionMenuItem : BaseMenuItem
    {
        #region Fields

        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;
        private readonly ActionCommand m_command;

        #endregion

        /// <param name="displayName">Text of the item.</param>
        /// <param name="execute">Action run on click.</param>
        /// <param name="canExecute">Guard of the action; null always allows it.</param>
        public ActionMenuItem(string displayName, Action execute, Func<bool> canExecute = null)
        {
            DisplayName = displayName;
            m_execute = execute;
            m_canExecute = canExecute;
            m_command = new ActionCommand(this);
        }

        /// <summary>The command the view binds to.</summary>
        public ICommand Command => m_command;

        /// <summary>Asks the view to query the guard again.</summary>
        public void ReEvaluateCanExecute()
        {
            Execute.OnUIThread(m_command.RaiseCanExecuteChanged);
        }

        #region Nested types

        private sealed class ActionCommand : ICommand
        {
            private readonly ActionMenuItem m_item;

            public ActionCommand(ActionMenuItem item)
            {
                m_item = item;
            }

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter) => m_item.m_canExecute == null || m_item.m_canExecute();

            public void Execute(object parameter) => m_item.m_execute();

            public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
