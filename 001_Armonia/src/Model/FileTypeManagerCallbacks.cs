/*
 * Static callbacks that save and load audio system, entity status tree, speaker and package files,
 * all sharing one shape: an export takes a path and an untyped object and returns a success flag,
 * and an import takes a path and a requested Type and hands the loaded object back through an out
 * parameter. Each method checks or casts the object and then passes the work to a format-specific
 * manager or helper. Successful non-template audio system saves and loads add the path to the
 * recent-file manager resolved from IoC. The V2 entity status imports compare the software name,
 * version and version type stored in the file against the running application and log a warning on
 * a mismatch.
 */
using Atlantis.Extensions;
using Caliburn.Micro;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Workstation.Converters;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Extensions;
using GarsalinSDK.Graphics.Attributes;
using GarsalinSDK.Images;
using GarsalinSDK.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.PackageManager.Package;
using GarsalinSDK.PrivateSecurity.Serialization;
using GarsalinSDK.SpeakerPreset;
using GarsalinSDK.Versioning;
using GarsalinSDK.Windows.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using static GarsalinSDK.Audio.Entities.Status.AudioSystemStatus;
using GarsalinSDK.Audio.Common.Enumerations;
using GarsalinSDK.Audio.Entities.RoutingLayout;
using AvaloniaUI.Xpf.WinApiShim;
using GarsalinSDK.Graphics.Windows;
using GarsalinSDK.Audio.Catalog;
using GarsalinSDK.Audio.Common.Equalizers.Advanced.Catalog;
using GarsalinSDK.Audio.Common.Equalizers.Advanced.Catalog.Convertors;

namespace Armonia.Model
{
    /// <summary>
    /// Stateless: each method works only from its arguments and from services resolved through IoC
    /// at call time, so the callbacks can be registered and invoked in any order.
    /// </summary>
    public static class FileTypeManagerCallbacks
    {
        #region Audio System
        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystem(string path, object data)
        {
            // The two-argument overload is a plain (non-template) save, so a successful save is
            // recorded as a recent file.
            return ExportAudioSystem(path, data, false);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystem(string path, object data, bool isTemplate)
        {
            // The `as` cast gives null instead of throwing when data is not
            // ExportAudioSystemParams, so the V3 manager receives null in that case.
            var result = AudioSystemV3Manager.ExportAudioSystem(path, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);

            // Only successful, non-template saves reach the recent-file list, which keeps
            // templates out of it.
            if (result && !isTemplate)
            {
                var recentFile = IoC.Get<IRecentFileManager>();

                recentFile.AddPath(path);
            }

            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystemStatusInOldFormat(string path, object data)
        {
            // The old format goes through the V1 manager and takes an AudioSystemStatus rather
            // than the export parameters used by the newer writers.
            return AudioSystemV1Manager.ExportAudioSystemStatus(path, data as AudioSystemStatus);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystemTemplate(string path, object data)
        {
            // A template save uses the V3 writer with isTemplate true, which skips the recent-file
            // entry.
            return ExportAudioSystem(path, data, true);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystemTemplateV2(string path, object data)
        {
            // Version 2 templates are written by the V4 audio system writer, not the V3 one.
            return ExportAudioSystemV4(path, data, true);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystemV4(string path, object data)
        {
            return ExportAudioSystemV4(path, data, false);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportAudioSystemV4(string path, object data, bool isTemplate)
        {
            // Takes the same ExportAudioSystemParams as the V3 path, so callers can switch format
            // without changing the data they pass.
            var result = AudioSystemV4Manager.ExportAudioSystem(path, data as AudioSystemV2Manager.ExportAudioSystemParams, isTemplate);

            if (result && !isTemplate)
            {
                var recentFile = IoC.Get<IRecentFileManager>();

                recentFile.AddPath(path);
            }

            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportEntityStatusTree(string path, object data)
        {
            // Returns false for null or any other type; otherwise true is returned without
            // checking Export, so only an exception thrown by Export signals failure here.
            if (data is AudioSystemStatusEntity statusEntity)
            {
                EntityStatusFile.Export(statusEntity, path);
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportEntityStatusTreeV2(string path, object data)
        {
            if (data is AudioSystemStatusEntity statusEntity)
            {
                // Stamps the file with the application name, global version and version type; the
                // V2 importers read these back to warn about mismatched software.
                var info = new SoftwareInfoStatus(IoC.Get<IApplicationInfo>().Name, VersionHandler.GlobalVersion, VersionHandler.Type);
                EntityStatusFileV2.Export(path, statusEntity, info);
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportSpeakerV2(string path, object data)
        {
            try
            {
                // Accepts either a raw key/value preset or a SpeakerConfiguration whose
                // SpeakerPreset is written; anything else, or a configuration with no preset,
                // returns false.
                var speaker = data as Dictionary<string, string>;
                if (speaker is null)
                {
                    if (data is not SpeakerConfiguration speakerConfiguration)
                    {
                        return false;
                    }
                    speaker = speakerConfiguration.SpeakerPreset;
                    if (speaker is null)
                    {
                        return false;
                    }
                }
                // The using block disposes the writer even when Write throws, before the catch
                // below runs.
                using (var writer = new SpeakerV2Writer(path))
                {
                    writer.Write(speaker);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception while writing is logged and turned into a false result instead of
                // propagating.
                LogManager.WriteError(e.GetLogMessage());
            }
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportSpeakerV3(string path, object dataObj)
        {
            var data = dataObj as SpeakerConfiguration;
            if (data == null)
            {
                return false;
            }

            // Resizing happens only when there is a temp image and its CustomImageSize value
            // carries a WidthHeightAttribute; otherwise the image is exported unchanged.
            var tempImage = data.Image.TempFilePath;
            if (tempImage != null)
            {
                var newSize = data.Image.CustomImageSize.GetAttributeOfType<WidthHeightAttribute>();
                if (newSize is not null)
                {
                    // The resized copy goes into a fresh temp folder under the same file name, so
                    // the source temp file is never overwritten.
                    var tempFolder = TempManager.GetUniqueTempFolder();
                    var name = Path.GetFileName(tempImage);
                    var newPath = Path.Combine(tempFolder, name);
                    if (ImagesHelper.ResizeImage(tempImage, newPath, (int)newSize.Width, (int)newSize.Height))
                    {
                        // The configuration is switched to the resized file only if ResizeImage
                        // reports success; on failure the original image is exported.
                        data.Image.SetCustomImage(newPath, data.Image.CustomImageName);
                    }
                }
            }

            return SpeakerV3Helper.Export(path, data);
        }

        //--------------------------------------------------------------------------------------
        public static bool ExportStatusTree(string path, object data)
        {
            // Same V1 entity status export as ExportEntityStatusTree, with the same always-true
            // result once the type check passes.
            if (data is AudioSystemStatusEntity statusEntity)
            {
                EntityStatusFile.Export(statusEntity, path);
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportAudioSystem(string path, Type dataType, out object data)
        {
            // The false flag marks a normal (non-template) import, which is why a success is
            // recorded as a recent file.
            var result = AudioSystemImportExportCommon.ImportGenericAudioSystem(path, out AudioSystemStatus status, false);

            if (result)
            {
                var recentFile = IoC.Get<IRecentFileManager>();

                recentFile.AddPath(path);
            }

            // The out parameter must be set on every path, so data gets whatever status the import
            // produced even when result is false.
            data = status;

            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportAudioSystemTemplate(string path, Type dataType, out object data)
        {
            // Template import: same generic reader with the flag set, and no recent-file entry.
            var result = AudioSystemImportExportCommon.ImportGenericAudioSystem(path, out AudioSystemStatus status, true);
            data = status;
            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportAudioSystemTemplateV2(string path, Type dataType, out object data)
        {
            // Version 2 templates are read only by the V4 manager, the counterpart of
            // ExportAudioSystemTemplateV2.
            var result = AudioSystemV4Manager.ImportAudioSystem(path, out AudioSystemStatus status, true);
            data = status;
            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportAudioSystemV4(string path, Type dataType, out object data)
        {
            // Unlike ImportAudioSystem, this accepts only the V4 format rather than going through
            // the generic reader.
            var result = AudioSystemV4Manager.ImportAudioSystem(path, out AudioSystemStatus status, false);

            if (result)
            {
                var recentFile = IoC.Get<IRecentFileManager>();

                recentFile.AddPath(path);
            }
            data = status;

            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportEntityListStatusTree(string path, Type dataType, out object data)
        {
            // The requested type must be exactly IEnumerable<AudioSystemStatusEntity>; for example
            // a request for List<AudioSystemStatusEntity> fails this equality and returns false
            // with null data.
            if (typeof(IEnumerable<AudioSystemStatusEntity>) == dataType)
            {
                // The result of Import is ignored, and success is judged from the count of the
                // resulting list instead.
                EntityStatusFile.Import(path, null, out var entity);
                var result = entity.AsList();
                data = result;
                return result.Count > 0;
            }
            data = null;
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportEntityListStatusTreeV2(string path, Type dataType, out object data)
        {
            // Short-circuit evaluation means the file is read only when the requested type
            // matches.
            if (typeof(IEnumerable<AudioSystemStatusEntity>) == dataType && EntityStatusFileV2.Import(path, out var entity, out var info))
            {
                // The checks form an else-if chain, so at most one warning is logged; for example,
                // a same-named file from a newer unofficial build logs only the newer-version
                // warning. The entity is loaded in every case.
                if (info.Name != IoC.Get<IApplicationInfo>().Name)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                        $"was created with a different software named '{info.Name}' " +
                        $"ver {info.Version} {VersionHandler.ToSuffix(info.VersionType)}");
                }
                else if (info.Version > VersionHandler.GlobalVersion)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                    $"was created with a newer version of " +
                    $"'{info.Name}' ({info.Version} {VersionHandler.ToSuffix(info.VersionType)}), " +
                    $"some unknown fields could no be loaded");
                }
                else if (info.VersionType != VersionType.Official)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                    $"was created with an {info.VersionType.ToString()} version of " +
                    $"'{info.Name}' (ver {info.Version}), it is dangerous to use unofficial versions.");
                }
                // The single entity is wrapped in a one-element list to match the requested
                // enumerable type.
                data = new List<AudioSystemStatusEntity> { entity };
                return true;
            }
            data = null;
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportEntityStatusTree(string path, Type dataType, out object data)
        {
            if (typeof(AudioSystemStatusEntity) == dataType)
            {
                // Success is judged only by whether an entity came back, since Import's own result
                // is ignored.
                EntityStatusFile.Import(path, null, out var result);
                data = result;
                return result != null;
            }
            data = null;
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportEntityStatusTreeV2(string path, Type dataType, out object data)
        {
            // Same checks and warnings as the list variant, but the entity is returned directly
            // for a single-entity request.
            if (typeof(AudioSystemStatusEntity) == dataType && EntityStatusFileV2.Import(path, out var entity, out var info))
            {
                if (info.Name != IoC.Get<IApplicationInfo>().Name)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                        $"was created with a different software named '{info.Name}' " +
                        $"ver {info.Version} {VersionHandler.ToSuffix(info.VersionType)}");
                }
                else if (info.Version > VersionHandler.GlobalVersion)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                    $"was created with a newer version of " +
                    $"'{info.Name}' ({info.Version} {VersionHandler.ToSuffix(info.VersionType)}), " +
                    $"some unknown fields could no be loaded");
                }
                else if (info.VersionType != VersionType.Official)
                {
                    LogManager.WriteWarning($"The entity status file {path} " +
                    $"was created with an {info.VersionType.ToString()} version of " +
                    $"'{info.Name}' (ver {info.Version}), it is dangerous to use unofficial versions.");
                }
                data = entity;
                return true;
            }
            data = null;
            return false;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportPackage(string path, Type dataType, out object data)
        {
            // dataType is not used; a null manifest is the only failure signal.
            data = PackageManifest.Import(path);
            return data != null;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportSpeakerV2(string path, Type dataType, out object data)
        {
            // dataType is not used; the helper's own result is returned, and data holds whatever
            // configuration it produced.
            var result = SpeakerV2Helper.Import(path, out var speakerConfiguration);
            data = speakerConfiguration;
            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportSpeakerV3(string path, Type dataType, out object data)
        {
            // Reads the V3 format written by ExportSpeakerV3, with dataType again unused.
            var result = SpeakerV3Helper.Import(path, out var speakerConfiguration);
            data = speakerConfiguration;
            return result;
        }

        //--------------------------------------------------------------------------------------
        public static bool ImportStatusTree(string path, Type dataType, out object data)
        {
            // Unlike ImportEntityStatusTree, this applies no type check, so it loads for any
            // requested type.
            EntityStatusFile.Import(path, null, out var result);
            data = result;
            return result != null;
        }
        #endregion
    }
}
