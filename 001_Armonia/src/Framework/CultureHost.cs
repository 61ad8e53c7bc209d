/*
 * Holds the application culture and measure system and keeps the settings data in step with both.
 * The constructor reads the stored culture name, falls back to the thread culture when it is
 * empty, and then swaps in the default culture when the application has no localization for it.
 * The stored measure-system name is matched against the two available systems. Culture changes
 * raise CultureChanged with the old and new value. The measure system lives in the static
 * MeasureSystem.CurrentMeasureSystem, which the property reads directly.
 */
namespace Armonia.Framework
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using Armonia.Model;

    using GarsalinSDK.ComponentModel;
    using GarsalinSDK.Configuration;
    using GarsalinSDK.Globalization;
    using GarsalinSDK.Globalization.Interfaces;
    using GarsalinSDK.Interfaces;

    #endregion Using Directives

    /*===================================================================================================*/

    /// <summary>
    /// Serves as base implementation of the <see cref="ICultureHost" /> interface.
    /// </summary>
    public class CultureHost : ICultureHost
    {
        #region Events ----------------------------------------------------------------------------

        /// <summary>
        /// Raised by SetCulture after the field and the settings are updated, carrying the previous
        /// and new culture; it is not raised for null or for the culture already held.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged;

        #endregion // Events

        #region Public Properties -----------------------------------------------------------------

        /// <summary>
        /// Read-only view over the internal list, so callers see Imperial and International but
        /// cannot add to it.
        /// </summary>
        public ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems { get; private set; }

        /// <summary>
        /// Gets the culture used when no translation is available for the requested one.
        /// </summary>
        public CultureInfo DefaultCulture => CultureInfo.GetCultureInfo("en-GB");

        /// <summary>
        /// Gets or sets the new Culture for the application and host.
        /// </summary>
        /// <remarks>
        /// Set value needs to be called from UI thread or un-handled exceptions might come.
        /// </remarks>
        public CultureInfo Culture
        {
            get
            {
                return m_Culture;
            }
            set
            {
                SetCulture(value);
            }
        }

        /// <summary>
        /// Reads the shared static current system rather than a field, so a change made elsewhere
        /// through MeasureSystem.CurrentMeasureSystem shows here too.
        /// </summary>
        public MeasureSystem MeasureSystem
        {
            get { return MeasureSystem.CurrentMeasureSystem; }
            set { SetMeasureSystem(value); }
        }

        #endregion Public Properties

        #region Implementation Fields -------------------------------------------------------------

        private CultureInfo m_Culture;

        private List<MeasureSystem> m_availableMeasureSystems;

        private readonly SettingsManager<ArmoniaSettings> m_settings;
        private readonly IApplicationInfo m_applicationInfo;

        #endregion // Implementation Fields

        #region Constructors ----------------------------------------------------------------------

        /// <summary>
        /// Creates an <see cref="CultureHost" /> object
        /// </summary>
        /// <param name="settings">Current settings</param>
        /// <param name="applicationInfo">Current application info</param>
        internal CultureHost(SettingsManager<ArmoniaSettings> settings, IApplicationInfo applicationInfo)
        {
            m_settings = settings;
            m_applicationInfo = applicationInfo;

            m_availableMeasureSystems = new List<MeasureSystem>
                {
                    MeasureSystem.Imperial,
                    MeasureSystem.International
                };

            // Must be assigned before GetMeasureSystem runs below, because that method looks names
            // up in this collection.
            AvailableMeasureSystems = m_availableMeasureSystems.AsReadOnly();

            // m_Culture is still null here, so this first SetCulture always assigns and writes the
            // resolved name back to settings; for example, a stored "fr-FR" with no French
            // localization becomes en-GB in both the field and the settings.
            SetCulture(EnsureCulture(GetCultureInfo(m_settings.Data.Culture)));
            SetMeasureSystem(GetMeasureSystem(m_settings.Data.CurrentMeasureSystem));
        }

        #endregion // Constructors

        #region Private Methods -------------------------------------------------------------------

        private MeasureSystem GetMeasureSystem(string systemName)
        {
            if (string.IsNullOrEmpty(systemName) || AvailableMeasureSystems == null)
                return MeasureSystem.International;

            // Matches by exact Name, so an unknown or misspelled name yields International, just
            // as an empty one does above.
            return AvailableMeasureSystems.FirstOrDefault(x => x.Name == systemName) ?? MeasureSystem.International;
        }

        private static CultureInfo GetCultureInfo(string cultureName)
        {
            // An empty name means no stored choice, so the thread's current culture is used; a
            // name .NET does not recognise makes CultureInfo.GetCultureInfo throw
            // CultureNotFoundException.
            return string.IsNullOrEmpty(cultureName) ? Thread.CurrentThread.CurrentCulture : CultureInfo.GetCultureInfo(cultureName);
        }

        private CultureInfo EnsureCulture(CultureInfo culture)
        {
            bool available = m_applicationInfo.GetAvailableLocalizations().Contains(culture);
            if (available)
                return culture;

            GarsalinSDK.Diagnostics.Logging.LogManager.WriteInformation($"No translation available for {culture.Name}, falling back to {DefaultCulture}");
            return DefaultCulture;
        }

        private void SetCulture(CultureInfo value)
        {
            // Ignores null and the culture instance already held (compared by reference), so no
            // event fires for a no-op assignment.
            if (value == null || m_Culture == value)
                return;

            CultureInfo previousValue = m_Culture;
            m_Culture = value;

            m_settings.Data.Culture = value.Name;

            CultureChanged?.Invoke(this, new ValueChangedEventArgs<CultureInfo>(previousValue, value));
        }

        private void SetMeasureSystem(MeasureSystem value)
        {
            // Skips null and the current system; in that case the settings are left untouched.
            if (value == null || value == MeasureSystem.CurrentMeasureSystem)
                return;

            // Stores the Name, which is the same value GetMeasureSystem matches when the host is
            // constructed.
            m_settings.Data.CurrentMeasureSystem = value.Name;

            MeasureSystem.CurrentMeasureSystem = value;
        }

        #endregion Private Methods
    }
}
