namespace Armonia.UI.ViewModels.StatusBar
{
    using System;
    using System.Globalization;
    using Caliburn.Micro;
    using GarsalinSDK.Globalization.Interfaces;

    /// <summary>
    /// Status bar item of the application language; follows the culture host.
    /// </summary>
    public class LanguageStatusBarItem : StatusBarItem
    {
        public LanguageStatusBarItem(Guid id)
            : base(id)
        {
            IoC.Get<ICultureHost>().CultureChanged += (s, e) => OnCultureChanged(e.OldValue, e.NewValue);
        }

        /// <summary>Called after the culture of the application changed.</summary>
        protected virtual void OnCultureChanged(CultureInfo oldValue, CultureInfo newValue)
        {
        }
    }
}
