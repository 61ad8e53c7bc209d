/*
 * Imports a packed audio system file into the running application, and also holds the
 * progress-status, plugin-status and layout-export helpers that import and export code share.
 * ImportGenericAudioSystem unwraps the file and extracts it to a temporary folder. It then
 * upgrades the layout and loads it on the UI thread, while the calling thread waits on a shared
 * AutoResetEvent. Next it loads the system status through the V2 folder loader, or through the V1
 * importer when none of the V2 folders or files are present. For templates the layout is loaded
 * with new room identifiers, and the map from old to new identifiers is passed on to the status
 * loader.
 */
namespace Armonia.Model;

using System;
using System.IO;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using Armonia.Common.Localization;
using Caliburn.Micro;
using GarsalinSDK;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Compressing.SevenZip;
using GarsalinSDK.Controls.Designer;
using GarsalinSDK.Controls.Layout;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.IO;
using GarsalinSDK.Plugins;
using GarsalinSDK.Serialization;
using GarsalinSDK.Xml.Serialization;
using GarsalinSDK.Windows;
using System.IO.Compression;
using System.Threading;
using Armonia.Common;
using GarsalinSDK.Versioning;
using System.Collections.Generic;
using System.Text;
using GarsalinSDK.Audio.Projects.Status;
using Armonia.UI;
using Armonia.UI.Workspace;

public static class AudioSystemImportExportCommon
{
    /// <summary>
    /// These are names of files and subfolders inside an extracted audio system archive. The
    /// entities, remote entities and features subfolders, together with the system name file,
    /// decide below which loader reads the folder.
    /// </summary>
    public const string DANTE_DEVICES_FILE = "DanteDevices.bin";

    public const string ENTITIES_SUBFOLDER = "Entities";

    public const string FEATURES_SUBFOLDER = "Features";

    public const string INSTALL_SYS_FOLDER = "4221 settings";

    public const string LAYOUT_FILE = "Layout.xml";

    public const string PLUGINS_SUBFOLDER = "Plugins";

    public const string PREVIEW_FILE = "preview.png";

    public const string REMOTE_ENTITIES_SUBFOLDER = "RemoteEntities";

    public const string ROOMS_FILE = "Rooms.bin";

    public const string SYSTEM_FILE = "System.bin";

    public const string SYSTEM_ID_FILE = "SystemId.bin";

    public const string SYSTEM_INFOS_FILE = "SystemInfos.bin";

    public const string SYSTEM_NAME_FILE = "SystemName.bin";

    /// <summary>
    /// Starts unsignaled, is set by the layout load on the UI thread and is waited on by the
    /// importing thread. Because it is auto-reset, each Set releases one wait and then returns to
    /// unsignaled.
    /// </summary>
    private static readonly AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);

    /// <summary>
    /// Scans every file in the Plugins subfolder of the extracted folder for a rooms-managing
    /// plugin status. Returns null when the subfolder is missing or no file matches.
    /// </summary>
    private static BaseStatus? loadRoomsStatus(string pluginFolder)
    {
        BaseStatus? roomsStatus = null;
        var pluginFolderPath = Path.Combine(pluginFolder, PLUGINS_SUBFOLDER);
        if (Directory.Exists(pluginFolderPath))
        {
            var files = Directory.GetFiles(pluginFolderPath);
            // True only when the running audio system has no entities yet. The value is forwarded
            // to PrepareStatus.
            var needToUpdate = !IoC.Get<IAudioSystemManagementService>().AudioSystem.Entities.Any();
            foreach (var file in files)
            {
                using Stream stream = File.OpenRead(file);
                try
                {
                    // Empty files are skipped before binary deserialization. The using declaration
                    // still disposes the stream at the end of the iteration.
                    if (stream.Length <= 0)
                    {
                        continue;
                    }

                    var pluginStatus = Serializer<BaseStatus>.LoadBinary(stream);

                    if (pluginStatus != null)
                    {
                        // A plugin matches when the Guid from its PluginInformation attribute, as
                        // a string, equals the status Id.
                        var plugin = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().FirstOrDefault(target => target.GetType().GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString().Equals(pluginStatus.Id));
                        // Only a plugin that both loads templates and manages rooms qualifies. The
                        // first such plugin is prepared with an empty GUID map, its status is
                        // returned, and the scan ends.
                        if (plugin is ICanLoadTemplate template && plugin is IManageRooms)
                        {
                            template.PrepareStatus(new Dictionary<string, string>(), pluginStatus, needToUpdate);
                            roomsStatus = pluginStatus;
                            break;
                        }
                    }
                }
                catch (InvalidCastException)
                {
                    // Any file that fails to deserialize or match is skipped, so one bad file does
                    // not stop the search.
                    continue;
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }
        return roomsStatus;
    }

    /// <summary>
    /// Reads the layout XML, rewrites old image and note settings, and writes the result to a new
    /// temporary file. The path of that file is returned through upgradedFile.
    /// </summary>
    private static void upgradeLayoutInfos(string originFile, out string upgradedFile)
    {
        XmlSerializer serializer = XmlSerializerCache.Default.GetSerializer(typeof(LayoutInfo));
        LayoutInfo layoutInfo;
        using (XmlReader xmlReader = XmlReader.Create(originFile))
        {
            layoutInfo = (LayoutInfo)serializer.Deserialize(xmlReader);
        }
        foreach (var layoutSetting in layoutInfo.LayoutSettings)
        {
            if (layoutSetting.Version < 1)
            {
                if (layoutSetting.Type == "GarsalinSDK.Controls.Designer.ImageControl" || layoutSetting.Type == "GarsalinSDK.Controls.Designer.NoteControl")
                {
                    layoutSetting.LayoutSetting = null;
                    layoutSetting.AutoGenerates = true;
                    layoutSetting.PersistentLife = true;
                    layoutSetting.Type = "System.Windows.Controls.Grid";
                }
            }
        }

        // The extracted original stays untouched. Disposing the writer when the method returns
        // flushes the file before the caller opens it.
        upgradedFile = TempManager.GetUniqueTempFileName(".tmp");
        using XmlWriter xmlWriter = XmlWriter.Create(upgradedFile);
        serializer.Serialize(xmlWriter, layoutInfo);
    }

    /// <summary>
    /// Returns false when extraction, layout loading or status loading throws. Otherwise it returns
    /// the loader's result. For first-version files data receives the imported status, while for
    /// the folder format it carries only WasFileLastVersion.
    /// </summary>
    public static bool ImportGenericAudioSystem(string path, out AudioSystemStatus? data, bool loadAsTemplate = false)
    {
        data = null;

        SaveStatus(TextKeysArmoniaCommon.UnzipData);

        var tempFolder = TempManager.GetUniqueTempFolder();
        bool wasFileLastVersion;
        bool result;

        try
        {
            // When the V3 helper cannot unwrap the file, the given path is treated as the archive
            // itself.
            if (!AudioSystemV3Helper.ExtractAudioSystemStatus(path, out var realFilePath, out wasFileLastVersion, out _))
            {
                realFilePath = path;
            }
            // 7-Zip extraction is tried first. A false result falls back to the SharpZipLib
            // extractor on the same file.
            if (!SevenZipHelper.Extract(realFilePath, tempFolder))
            {
                LogManager.WriteWarning("Can't extract 7-zip file trying with the old method (aka real zip file)");
                SharpZipLibHelper.Extract(realFilePath, tempFolder, null);
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage($"Exception while extracting audio system file {path}"));
            return false;
        }
        finally
        {
            SaveStatusEmpty();
        }

        SaveStatusLoading("Layout Data");

        var layoutFileName = Path.Combine(tempFolder, LAYOUT_FILE);
        Dictionary<string, string>? newGuids = null;

        try
        {
            if (File.Exists(layoutFileName))
            {
                // From here on layoutFileName points at the upgraded temporary copy, and that copy
                // is what the UI thread reads.
                upgradeLayoutInfos(layoutFileName, out layoutFileName);

                // The layout is deserialized on the UI thread. The importing thread blocks at
                // WaitOne until this lambda calls Set.
                Execute.OnUIThread(() =>
                {
                    using (var layoutStream = XmlReader.Create(layoutFileName))
                    {
                        if (loadAsTemplate)
                        {
                            // File is a template, therefore rooms change its GUID

                            // Prepare rooms status to first initialize audio system and then layout
                            BaseStatus? roomsStatus = loadRoomsStatus(tempFolder);
                            var workspace = IoC.Get<IWorkspace>();
                            workspace.Show();
                            // The designer boxes in the workspace view define the rooms. Each
                            // box's Tag string is the room key, so the tags must be unique for Add
                            // to succeed.
                            var boxes = (workspace.GetView(null!) as DependencyObject)?.FindChildren<DesignerBox>();
                            var rooms = new Dictionary<string, double>();

                            if (boxes != null)
                            {
                                foreach (var designerBox in boxes)
                                {
                                    var roomType = designerBox.Tag.ToString()!;
                                    rooms.Add(roomType, 0);

                                    if (roomsStatus != null)
                                    {
                                        BaseStatus ampliStatus = null!;
                                        int ampliRoomsCount = 0;
                                        BaseStatus speakerStatus = null!;
                                        int speakerRoomsCount = 0;

                                        // A multi-room amplifier or speaker keeps its room key at
                                        // width 0, and its items are not measured.
                                        if (roomType.Equals("amplifier") && roomsStatus.Registry.TryGetValue("AmpliRooms", ref ampliStatus) && ampliStatus.Registry.TryGetValue("roomsCount", ref ampliRoomsCount) && ampliRoomsCount > 1)
                                        {
                                            // Don't add "fake" rooms in designer in case of amplific multi rooms
                                            // Dynamic input section will create all needed rooms later
                                            continue;
                                        }

                                        if (roomType.Equals("speaker") && roomsStatus.Registry.TryGetValue("SpeakerRooms", ref speakerStatus) && speakerStatus.Registry.TryGetValue("roomsCount", ref speakerRoomsCount) && speakerRoomsCount > 1)
                                        {
                                            // Don't add "fake" rooms in designer in case of speaker multi rooms
                                            // Dynamic input section will create all needed rooms later
                                            continue;
                                        }
                                    }

                                    foreach (object item in designerBox.Items)
                                    {
                                        if (item is Control control)
                                        {
                                            double xPos;

                                            try
                                            {
                                                xPos = designerBox.GetElementPosition(control, new Point(0, 0), true, true).X;
                                            }
                                            catch (Exception ex)
                                            {
                                                LogManager.WriteError(ex.GetLogMessage("Error on template position get: "));

                                                xPos = 0;
                                            }

                                            // A room's width is its rightmost control edge plus
                                            // 10. For example, controls at x 0 with width 200 and
                                            // at x 250 with width 100 give max(210, 360) = 360. A
                                            // failed position lookup counts the control at x 0.
                                            rooms[roomType] = Math.Max(rooms[roomType], control.ActualWidth + xPos + 10);
                                        }
                                    }
                                }
                            }

                            // Yields the map from old room GUIDs to new ones, which the V2 loader
                            // uses later. In the non-template branch newGuids stays null.
                            newGuids = LayoutManager.DeserializeChangingLayoutIds(layoutStream, rooms, null, null);
                        }
                        else
                        {
                            LayoutManager.Deserialize(layoutStream);
                        }
                    }

                    m_autoResetEvent.Set();
                });

                m_autoResetEvent.WaitOne();
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage($"Exception while importing audio system layout file {layoutFileName} for file {path}"));
            return false;
        }
        finally
        {
            SaveStatusEmpty();
        }

        // Any of these four entries marks the folder format read by the V2 loader. Otherwise the
        // folder is treated as a first-version file.
        if (Directory.Exists(Path.Combine(tempFolder, ENTITIES_SUBFOLDER)) || Directory.Exists(Path.Combine(tempFolder, REMOTE_ENTITIES_SUBFOLDER)) || File.Exists(Path.Combine(tempFolder, SYSTEM_NAME_FILE)) || Directory.Exists(Path.Combine(tempFolder, FEATURES_SUBFOLDER)))
        {
            data = new AudioSystemStatus()
            {
                WasFileLastVersion = wasFileLastVersion,
            };
            try
            {
                // The V2 loader receives the original path, the extracted folder and the GUID map.
                // It loads the status itself rather than returning it.
                result = AudioSystemV2Manager.LoadSystemStatusFromFolder(path, tempFolder, newGuids);
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Exception while loading audio system file {path} from folder {tempFolder}"));
                return false;
            }
            finally
            {
                SaveStatusEmpty();
            }
        }
        else
        {
            LogManager.WriteTrace("Pawx folders are missing, importing the system as a paw (1st version)");
            try
            {
                SaveStatusLoading("Audio system");
                result = AudioSystemV1Manager.ImportAudioSystemStatus(tempFolder, out data);
                // Templates apply the imported status with StatusOperation.All, other files with
                // Data only.
                IoC.Get<IAudioSystemManagementService>().AudioSystem.SetStatus(data, loadAsTemplate ? StatusOperation.All : StatusOperation.Data);
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Exception while importing audio system file {path}"));
                return false;
            }
            finally
            {
                SaveStatusEmpty();
            }
        }

        try
        {
            // A failed delete is only logged and does not change the returned result.
            Directory.Delete(tempFolder, true);
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage($"Could not delete temporary directory ({tempFolder})"));
        }
        return result;
    }

    /// <summary>
    /// A negative percentage, including the default -1, means indeterminate progress and sends 0.
    /// Any other value is sent unchanged as determinate. The localized message is shown through the
    /// delegate resolved from IoC.
    /// </summary>
    public static void SaveStatus(TextKey message, int percentage = -1, params object[] args)
    {
        bool isIndeterminate;
        if (percentage < 0)
        {
            isIndeterminate = true;
            percentage = 0;
        }
        else
        {
            isIndeterminate = false;
        }

        IoC.Get<ShowLocalizedSaveStatusMessage>()(true, isIndeterminate, percentage, message.LocalizationSource, message.Key, args);
    }

    public static void SaveStatusEmpty()
    {
        // Calls the same delegate with false instead of true, 100 and the empty text. Importers
        // call it in finally blocks to clear the status after each stage.
        IoC.Get<ShowLocalizedSaveStatusMessage>()(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key, Array.Empty<object>());
    }

    /// <summary>
    /// Shows the LoadingElement text with element as its format argument. SaveStatusSaving does the
    /// same with SavingElement.
    /// </summary>
    public static void SaveStatusLoading(string element, int percentage = -1)
    {
        SaveStatus(TextKeysArmoniaCommon.LoadingElement, percentage, element);
    }

    public static void SaveStatusSaving(string element, int percentage = -1)
    {
        SaveStatus(TextKeysArmoniaCommon.SavingElement, percentage, element);
    }

    ///<summary>
    /// Set the status of the active plugin matching the given status
    /// NewGuidsMap contain link between OLD Guid of Rooms to NEW Guids
    ///</summary>
    public static bool SetPluginStatus(BaseStatus? pluginStatus, bool isTemplate, IReadOnlyDictionary<string, string> newGuidsMap, bool resetActualSystem = true)
    {
        // Finds the active plugin whose attribute Guid equals the status Id. A missing plugin, or
        // a template for a plugin that cannot load templates, is skipped and still returns true.
        // Templates are prepared with the old-to-new room GUID map before SetStatus with All,
        // while other statuses use Data only. Returns false only when an exception is caught.
        try
        {
            var plugin = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().FirstOrDefault(target => target.GetType().GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString().Equals(pluginStatus.Id));
            if (plugin != null)
            {
                // Need to check if I have an object of that type --->
                // Not all saved plugins (from status) must be loaded on running system
                if (!isTemplate || plugin is ICanLoadTemplate)
                {
                    if (plugin is ICanLoadTemplate template && isTemplate)
                    {
                        template.PrepareStatus(newGuidsMap, pluginStatus, resetActualSystem);
                    }

                    plugin.SetStatus(pluginStatus, isTemplate ? StatusOperation.All : StatusOperation.Data);
                }
            }
            return true;

        }
        catch (Exception e)
        {
            e.LogAsError($"Error on set plugin status {pluginStatus.Id}");
            return false;
        }
    }

    /// <summary>
    /// Serializes the current layout to indented UTF-8 XML text. Returns true and the text only
    /// when serialization raised no exception and produced a string.
    /// </summary>
    public static bool TryGetArmoniaLayoutData([MaybeNullWhen(false)] out string layoutData)
    {
        XmlWriterSettings settings = new() { Indent = true, Encoding = Encoding.UTF8 };
        var layoutExportOk = false;
        string? result = null;

        // Serialization runs on the UI thread. The flag and text set inside the lambda are read
        // after this call returns.
        Execute.OnUIThread(() =>
        {
            try
            {
                using (MemoryStream memoryStream = new())
                {
                    // The writer is disposed before ToArray, which flushes all output into the
                    // memory stream.
                    using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings))
                    {
                        LayoutManager.Serialize(xmlWriter, true);
                    }

                    result = Encoding.UTF8.GetString(memoryStream.ToArray());
                }

                layoutExportOk = true;
            }
            catch (Exception e)
            {
                layoutExportOk = false;

                e.LogAsError($"Error on export layout settings");
            }
        });

        if (!layoutExportOk)
        {
            layoutData = null;
            return false;
        }

        layoutData = result;
        return result != null;
    }
}
