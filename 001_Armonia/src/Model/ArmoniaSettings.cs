/*
 * Holds application preferences as plain auto-properties, each given a default so a freshly
 * constructed instance is usable before any stored values are applied. No code ties the values
 * together or checks them, so callers read and assign them directly.
 */
using System.Windows;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Armonia.Model {
    public class ArmoniaSettings {
        #region Properties

        public string ActiveNetworkInterfaces { get; set; } = string.Empty;
        public int AutoSaveDelay { get; set; } = 10;
        public int AutoSaveMaxFiles { get; set; } = 10;

        public string Culture { get; set; } = string.Empty;
        public string CurrentMeasureSystem { get; set; } = string.Empty;

        public string CurrentSkin { get; set; } = "default";

        /// <summary>
        /// Unlike the other string settings, this one defaults to the two-character text "[]"
        /// instead of an empty string.
        /// </summary>
        public string DanteNetworksIds { get; set; } = "[]";

        public string FFMpegBinaryPath { get; set; } = string.Empty;

        public int GlobalLogFilter { get; set; } = 255;

        public bool IsFirstRun { get; set; } = true;
        public string KnownAddresses { get; set; } = string.Empty;

        public bool LoggingMeasurementActivation { get; set; }
        public int MeasuresSamplingTime { get; set; } = 1;
        public bool GarsalinArmoniaPlusServerEnabled { get; set; } = true;
        public double SpeakerMateCarrierVoltage { get; set; } = 10.0;
        public double SpeakerMateMinMeasuredVoltage { get; set; } = 8.5;
        public int SpeakerMateRefreshInterval { get; set; } = 1;
        public int SpeakerMateRefreshMode { get; set; }

        /// <summary>
        /// The defaults put the main window at the origin with a 1200 by 700 size, and it starts
        /// maximized.
        /// </summary>
        public Point WindowMainLocation { get; set; } = new(0, 0);

        public Size WindowMainSize { get; set; } = new(1200, 700);

        public WindowState WindowMainState { get; set; } = WindowState.Maximized;
        #endregion
    }
}
