/*
 * Sets up logging and measurement options backed by persisted settings. Construction creates the
 * Logs directory, adds a general.log writer and restores the global filter, and
 * OnGlobalFilterChanged writes later changes back. Measurement activation and sampling time read
 * and write settings directly. The ILog members have empty bodies.
 */
using Armonia.Common.Services;
using Armonia.Model;
using GarsalinSDK.Configuration;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Diagnostics.Logging.Writers;
using GarsalinSDK.IO;
using System;
using System.Globalization;
using System.IO;
using Path = System.IO.Path;
using Caliburn.Micro;
using Directory = GarsalinSDK.IO.Directory;

namespace Armonia.Framework;

public class ArmoniaLogWriterManager : LogWriterManager, ILog, IMeasurementsOptionsProvider
{
    public bool IsMeasurementLoggingActive
    {
        get => Settings.Data.LoggingMeasurementActivation;
        set => Settings.Data.LoggingMeasurementActivation = value;
    }

    public string MeasurementDirectory { get; }

    public int MeasurementLoggingSamplingTime
    {
        get => Settings.Data.MeasuresSamplingTime;
        set => Settings.Data.MeasuresSamplingTime = value;
    }

    public int MeasuresCompressionThreshold { get; }

    public int LogCompressionThreshold { get; protected set; }
    public string LogDirectory { get; protected set; }

    internal SettingsManager<ArmoniaSettings> Settings { get; }

    internal ArmoniaLogWriterManager(string workingDir, SettingsManager<ArmoniaSettings> settings)
    {
        Settings = settings;
        LogDirectory = Path.Combine(workingDir, "Logs");

        Directory.Ensure(LogDirectory);
        // The invariant date string is "MM/dd/yyyy HH:mm:ss"; the part before the space with
        // slashes turned into underscores gives a per-day folder such as Measures/MM_dd_yyyy.
        MeasurementDirectory = Path.Combine(workingDir, "Measures", DateTime.Today.ToString(CultureInfo.InvariantCulture).Split(' ')[0].Replace('/', '_'));

        // The path is always computed, but the folder is created only if measurement logging is
        // already active at construction.
        if (Settings.Data.LoggingMeasurementActivation)
        {
            Directory.Ensure(MeasurementDirectory);
        }

        var logFilePath = Path.Combine(LogDirectory, "general.log");

        LogCompressionThreshold = 5000000;
        MeasuresCompressionThreshold = 1000000;

        // Set before the writer is added; the stored int is cast straight to the filter enum.
        GlobalFilter = (LogMessageFilter)Settings.Data.GlobalLogFilter;
        Add(new TextFileLogWriter(logFilePath) { CompressionThreshold = LogCompressionThreshold });
    }

    protected override void OnGlobalFilterChanged(LogMessageFilter newValue)
    {
        Settings.Data.GlobalLogFilter = (int)newValue;
        base.OnGlobalFilterChanged(newValue);
    }

    void ILog.Error(Exception exception)
    {
    }

    void ILog.Info(string format, params object[] args)
    {
    }

    void ILog.Warn(string format, params object[] args)
    {
    }
}
