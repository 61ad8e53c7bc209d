/*
 * Status bar item that lets the user pick the application language. The constructor fills
 * AvailableCultures from the application's localizations plus the culture host's default culture,
 * each at most once, and selects the host's current culture. UpdateLanguage tries to apply the
 * selected culture and, if that fails, resets the selection to the culture actually in effect.
 * OnCultureChanged keeps the selection in step with later culture changes.
 */
namespace Armonia.Shell.StatusBar.LanguageStatus;

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using Armonia.Common;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.ViewModels.StatusBar;
using Caliburn.Micro;
using GarsalinSDK.Globalization.Interfaces;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.Enums;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.MVVM.Windows.Extensions;

[Export(typeof(ViewModel))]
public class ViewModel : LanguageStatusBarItem
{
    public List<CultureInfo> AvailableCultures
    {
        get => m_availableCultures;
        set
        {
            // List equality here is by reference, so adding to the existing list, as the
            // constructor does, raises no change notification.
            if (Equals(value, m_availableCultures))
            {
                return;
            }

            m_availableCultures = value;
            NotifyOfPropertyChange(() => AvailableCultures);
        }
    }

    public CultureInfo ActiveCulture
    {
        get => m_activeCulture;
        set
        {
            if (Equals(value, m_activeCulture))
            {
                return;
            }

            m_activeCulture = value;
            NotifyOfPropertyChange(() => ActiveCulture);
        }
    }

    public IShell Shell => IoC.Get<IShell>();
    private CultureInfo m_activeCulture;
    private List<CultureInfo> m_availableCultures;

    public ViewModel()
        : base(new Guid("2BF2F7E4-0514-4AD6-A54D-C4439779F48F"))
    {
        AvailableCultures = new List<CultureInfo>();
        Priority = 1;
        DockSide = DockSide.Right;
        var applicationInfo = IoC.Get<IApplicationInfo>();
        // Contains uses CultureInfo equality, so a localization listed twice is added once.
        foreach (var availableLocalization in applicationInfo.GetAvailableLocalizations())
        {
            if (!AvailableCultures.Contains(availableLocalization))
            {
                AvailableCultures.Add(availableLocalization);
            }
        }

        var culureHost = IoC.Get<ICultureHost>();
        // The default culture is appended after the loop, unless the localizations include it.
        if (!AvailableCultures.Contains(culureHost.DefaultCulture))
            AvailableCultures.Add(culureHost.DefaultCulture);
        ActiveCulture = culureHost.Culture;
    }

    protected override void OnCultureChanged(CultureInfo oldValue, CultureInfo newValue)
    {
        base.OnCultureChanged(oldValue, newValue);
        // When the new culture already equals ActiveCulture, the setter returns without raising a
        // notification.
        ActiveCulture = newValue;
    }

    public void UpdateLanguage()
    {
        bool res = GeneralOptionTab.ChangeCulture(ActiveCulture, true);
        if (res)
        {
            return;
        }

        var culureHost = IoC.Get<ICultureHost>();
        ActiveCulture = culureHost.Culture;
    }
}
