/// <summary>
/// Defines the namespace roots of classes.
/// </summary>
namespace Armonia.Model;

using System.Diagnostics;
using System.Text;
using Newtonsoft.Json;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Compression;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.Plugins;
using System;
using System.IO;
using Path = System.IO.Path;
using System.Threading;
using Armonia.Common.Localization;
using Caliburn.Micro;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.PrivateSecurity;
using GarsalinSDK.PrivateSecurity.Serialization;
using GarsalinSDK.Versioning;

/// <summary>
/// Defines the <see cref="AudioSystemBenchmarks" />.
/// </summary>
public static class AudioSystemBenchmarks
{
    public const string PAM_BENCHMARK_EXT = ".pambench";

    public const string PAW_BENCHMARK_EXT = ".pawbench";

    /// <summary>
    /// Divides the byte count by 1024 while it exceeds 1024 and picks the unit from the number of
    /// divisions. For example, 1,572,864 bytes becomes 1536 and then 1.5, giving "1.5 MB". A
    /// 500-byte file stays at order 0 with an empty unit.
    /// </summary>
    private static string getPrettySize(string path)
    {
        double len = new FileInfo(path).Length;
        var order = 0;
        while (len > 1024)
        {
            len /= 1024;
            ++order;
        }

        return $"{len:0.###} {order switch { 0 => "", 1 => "KB", 2 => "MB", 3 => "GB", 4 => "TB", _ => $"{order}B" }}";
    }

    /// <summary>
    /// Acts only on an AudioSystemStatusEntity. Any other value, including null, returns false
    /// without writing files, and failures inside the benchmark are thrown rather than returned.
    /// </summary>
    public static bool ExportEntityStatus(string path, object data)
    {
        if (data is AudioSystemStatusEntity entity)
        {
            ExportImportEntityStatus(entity, path);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the entity in three formats next to path, replacing its extension with .pam, .pam2
    /// and .json. It logs each export's time and size, then reads every file back and logs the
    /// import times.
    /// </summary>
    public static void ExportImportEntityStatus(AudioSystemStatusEntity entity, string path)
    {
        var folderPath = Path.GetDirectoryName(path) ?? string.Empty;
        var fileName = Path.GetFileNameWithoutExtension(path);

        // The stopwatch is reused, and each Reset after Stop makes every Elapsed cover a single
        // export or import.
        var watch = new Stopwatch();
        // .pam
        var pamPath = Path.Combine(folderPath, fileName + ".pam");
        watch.Start();
        EntityStatusFile.Export(entity, pamPath);
        watch.Stop();
        var pamTime = watch.Elapsed;
        watch.Reset();

        var info = new SoftwareInfoStatus(IoC.Get<IApplicationInfo>().Name, VersionHandler.GlobalVersion, VersionHandler.Type);
        var pam2Path = Path.Combine(folderPath, fileName + ".pam2");
        watch.Start();
        EntityStatusFileV2.Export(pam2Path, entity, info);
        watch.Stop();
        var pam2Time = watch.Elapsed;
        watch.Reset();

        // Object type names are written so that the same settings can rebuild the polymorphic
        // entity on import.
        var serializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects, TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple };

        var jsonPath = Path.Combine(folderPath, fileName + ".json");
        watch.Start();
        // The JSON text is UTF-8 encoded, compressed with MiniLZO and encrypted to the file, all
        // inside the timed section. A false result from Encrypt aborts the benchmark.
        var json = JsonConvert.SerializeObject(entity, serializerSettings);
        if (!Cypher.Encrypt(MiniLZO.Compress(Encoding.UTF8.GetBytes(json)), jsonPath))
            throw new Exception("Can't encrypt json");
        watch.Stop();
        var jsonTime = watch.Elapsed;
        watch.Reset();


        LogManager.WriteInformation($"Pam export benchmark:\n.pam -> {pamTime.TotalSeconds:0.###}s {getPrettySize(pamPath)}\n.pam2 -> {pam2Time.TotalSeconds:0.###}s {getPrettySize(pam2Path)}\n.json -> {jsonTime.TotalSeconds:0.###}s {getPrettySize(jsonPath)}\n");

        // AUDIOSYSTEM .pam pam2 json

        AudioSystemStatusEntity? pamEntity = null;
        watch.Start();
        EntityStatusFile.Import(pamPath, out pamEntity);
        watch.Stop();
        var pamImport = watch.Elapsed;
        watch.Reset();

        watch.Start();
        EntityStatusFileV2.Import(pam2Path, out var pam2Entity, out var _, out var _);
        watch.Stop();
        var pam2Import = watch.Elapsed;
        watch.Reset();

        watch.Start();
        // Reverses the export chain: decrypt, decompress, decode, deserialize. The result is
        // discarded because only the elapsed time is kept.
        if (!Cypher.Decrypt(jsonPath, out var outData))
            throw new Exception("Can't decrypt json");
        json = Encoding.UTF8.GetString(MiniLZO.Decompress(outData));
        JsonConvert.DeserializeObject<AudioSystemStatusEntity>(json, serializerSettings);
        watch.Stop();
        var jsonImport = watch.Elapsed;
        watch.Reset();
        LogManager.WriteInformation($"Pam import benchmark:\n.pam -> {pamImport.TotalSeconds:0.###}s\n.pam2 -> {pam2Import.TotalSeconds:0.###}s\n.json -> {jsonImport.TotalSeconds:0.###}s\n");
    }

    /// <summary>
    /// Exports the data as .paw3 and .paw4, then imports each file back into the running
    /// application. Each import replaces the live system, so the .paw3 content remains loaded at
    /// the end. Data that is not ExportAudioSystemParams reaches both exporters as null.
    /// </summary>
    public static void ExportImportPaw(string path, object data, bool isTemplate)
    {
        var folderPath = Path.GetDirectoryName(path) ?? string.Empty;
        var fileName = Path.GetFileNameWithoutExtension(path);
        // PAW
        var pW3Path = Path.Combine(folderPath, fileName + ".paw3");
        var watch = new Stopwatch();
        watch.Start();
        AudioSystemV3Manager.ExportAudioSystem(pW3Path, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);
        watch.Stop();
        var paw3Time = watch.Elapsed;
        watch.Reset();

        var pW4Path = Path.Combine(folderPath, fileName + ".paw4");
        watch.Start();
        AudioSystemV4Manager.ExportAudioSystem(pW4Path, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);
        watch.Stop();
        var paw4Time = watch.Elapsed;
        watch.Reset();

        LogManager.WriteInformation($"PAW export benchmark:\nPAW 3 -> {paw3Time.TotalSeconds:0.###}s {getPrettySize(pW3Path)}\nPAW 4 -> {paw4Time.TotalSeconds:0.###}s {getPrettySize(pW4Path)}\n");


        var audioSystemService = IoC.Get<IAudioSystemManagementService>();
        // Each import starts from an emptied system. The status, service info, audio system and
        // layouts are cleared, and the 10-second sleep lies outside the timed section.
        AudioSystemImportExportCommon.SaveStatus(TextKeysArmoniaCommon.ClearingSystem);
        audioSystemService.ClearInfo();
        audioSystemService.AudioSystem.Reset();
        GarsalinSDK.Controls.Layout.LayoutManager.ClearAll();
        Thread.Sleep(10000);

        watch.Start();
        AudioSystemV4Manager.ImportAudioSystem(pW4Path, out var _, isTemplate);
        watch.Stop();
        var paw4ImportTime = watch.Elapsed;
        watch.Reset();

        AudioSystemImportExportCommon.SaveStatus(TextKeysArmoniaCommon.ClearingSystem);
        audioSystemService.ClearInfo();
        audioSystemService.AudioSystem.Reset();
        GarsalinSDK.Controls.Layout.LayoutManager.ClearAll();
        Thread.Sleep(10000);

        watch.Start();
        // The .paw3 file goes through the generic importer, which first unwraps it with the V3
        // helper.
        AudioSystemImportExportCommon.ImportGenericAudioSystem(pW3Path, out var _, isTemplate);
        watch.Stop();
        var paw3ImportTime = watch.Elapsed;
        watch.Reset();

        LogManager.WriteInformation($"PAW import benchmark:\nPAW 3 -> {paw3ImportTime.TotalSeconds:0.###}s\nPAW 4 -> {paw4ImportTime.TotalSeconds:0.###}s\n");
    }

    /// <summary>
    /// Always runs as a non-template and reports success. Exceptions from the benchmark reach the
    /// caller.
    /// </summary>
    public static bool ExportPaw(string path, object data)
    {
        ExportImportPaw(path, data, false);
        return true;
    }
}
