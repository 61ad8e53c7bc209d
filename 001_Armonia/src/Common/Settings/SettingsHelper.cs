namespace Armonia.Common.Settings
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Xml;

    using GarsalinSDK.Diagnostics.Logging;

    #endregion Using Directives

    /// <summary>
    /// Helpers for the settings files kept in the application data folder.
    /// </summary>
    public static class SettingsHelper
    {
        #region Public Methods

        /// <summary>
        /// Brings an XML settings file back to its defaults when it cannot be read, e.g. when the
        /// process ended while the file was being written: the file is removed, so the default
        /// settings apply and the file is written anew at exit.
        /// </summary>
        /// <param name="filePath">The path of the XML settings file.</param>
        /// <returns><c>true</c> if the file was reset; otherwise, <c>false</c>.</returns>
        public static bool TryResetDefaultSettings(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            try
            {
                using (var reader = XmlReader.Create(filePath))
                {
                    while (reader.Read())
                    {
                    }
                }

                return false;
            }
            catch (XmlException ex)
            {
                LogManager.WriteWarning("Settings file '{0}' is not valid ({1}): default settings restored", filePath, ex.Message);
            }

            try
            {
                File.Delete(filePath);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError("Settings file '{0}' cannot be reset: {1}", filePath, ex.Message);
                return false;
            }
        }

        #endregion Public Methods
    }
}
