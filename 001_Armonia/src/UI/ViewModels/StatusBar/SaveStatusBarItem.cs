/*
 * Holds the project-save state the status bar shows: a message, an in-progress flag, a percentage
 * and an indeterminate flag. Each setter stores its value and raises a property change so bound
 * views refresh. The setters neither check ranges nor keep the flags consistent with each other;
 * callers do that.
 */
namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the project save.
    /// </summary>
    public class SaveStatusBarItem : StatusBarItem
    {
        #region Fields

        private string m_saveMessage;
        private bool m_saveInProgress;
        private int m_savePercentage;
        private bool m_saveIsIndeterminate;

        #endregion

        public SaveStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>Text of the save state.</summary>
        public string SaveMessage
        {
            get => m_saveMessage;
            // The setter never compares old and new values, so every assignment raises a change,
            // even one that repeats the value.
            set { m_saveMessage = value; NotifyOfPropertyChange(() => SaveMessage); }
        }

        /// <summary>True while saving.</summary>
        public bool SaveInProgress
        {
            get => m_saveInProgress;
            set { m_saveInProgress = value; NotifyOfPropertyChange(() => SaveInProgress); }
        }

        /// <summary>Progress, 0 to 100.</summary>
        public int SavePercentage
        {
            get => m_savePercentage;
            // Nothing clamps here: a value such as 150 is stored and handed to the view as it is.
            set { m_savePercentage = value; NotifyOfPropertyChange(() => SavePercentage); }
        }

        /// <summary>True when the progress is unknown.</summary>
        public bool SaveIsIndeterminate
        {
            get => m_saveIsIndeterminate;
            set { m_saveIsIndeterminate = value; NotifyOfPropertyChange(() => SaveIsIndeterminate); }
        }
    }
}
