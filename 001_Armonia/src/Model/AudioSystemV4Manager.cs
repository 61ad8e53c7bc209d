/*
 * Writes and reads the V4 audio system file. Export builds the Armonia status of the loaded system
 * and writes it to a temp folder as one protobuf file per plugin, feature, entity and remote
 * entity, plus optional layout, Dante, install and preview files. It then compresses that folder
 * with 7-Zip and has AudioSystemV4Helper wrap the archive with system and software info. Import
 * reverses the steps: it unwraps the file, logs warnings about the software info, extracts to a
 * temp folder and reads the four subfolders in parallel through the get...StatusAsync readers. It
 * fills a new ArmoniaStatus and passes it to ArmoniaStatusHelper.LoadArmoniaStatus. Both paths
 * report progress through AudioSystemImportExportCommon and clear it, and delete their temp
 * folders, in finally blocks.
 */
using Caliburn.Micro;
using Armonia.UI.Shell;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Extensions;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.Status.Proto;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.Compressing.SevenZip;
using GarsalinSDK.Entities;
using GarsalinSDK.PrivateSecurity.Serialization;
using GarsalinSDK.Versioning;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using ProtoBuf;

namespace Armonia.Model
{
	public static class AudioSystemV4Manager
	{
		#region Serialzer handling

		/// <summary>
		/// Reads one plugin or feature record off the calling thread. The key is the file name
		/// (the id it was written under) and falls back to the serialized Id only when that name is blank. Any
		/// failure is logged and gives a null status, which makes the whole import fail.
		/// </summary>
		private static Task<(string, BaseStatus?)> getBlockStatusAsync(string path)
		{
			// Task.Run starts the read on the thread pool as soon as it is called, so the reads
			// for many files can overlap.
			return Task.Run(() =>
			{
				BaseStatus? blockStatus;
				var key = Path.GetFileName(path);
				try
				{
					pbBlockStatus pb;
					using (var file = File.OpenRead(path))
						pb = Serializer.Deserialize<pbBlockStatus>(file);
					if (string.IsNullOrWhiteSpace(key))
						key = pb.Id;
					blockStatus = pb.ToArmonia();
				}
				catch (Exception exception)
				{
					exception.LogAsError($"Exception while deserializing plugin {path} status");
					blockStatus = null;
				}
				return (key, blockStatus);
			});
		}

		/// <summary>
		/// Works the same way as getBlockStatusAsync, but for entity records. Any failure to open,
		/// deserialize or convert the file gives a null status, and ImportAudioSystem turns that
		/// into a failed import.
		/// </summary>
		private static Task<(string, AudioSystemStatusEntity?)> getEntityStatusAsync(string path)
		{
			return Task.Run(() =>
			{
				AudioSystemStatusEntity? entityStatus;
				var key = Path.GetFileName(path);
				try
				{
					pbAudioEntityStatus pb;
					using (var file = File.OpenRead(path))
						pb = Serializer.Deserialize<pbAudioEntityStatus>(file);
					if (string.IsNullOrWhiteSpace(key))
						key = pb.Id;
					entityStatus = pb.ToArmonia();
				}
				catch (Exception exception)
				{
					exception.LogAsError($"Exception while deserializing entity {path} status");
					entityStatus = null;
				}
				return (key, entityStatus);
			});
		}

		/// <summary>
		/// Same pattern for remote entity records, using the pbAudioRemoteEntityStatus message.
		/// </summary>
		private static Task<(string, AudioSystemStatusRemoteEntity?)> getRemoteEntityStatusAsync(string path)
		{
			return Task.Run(() =>
			{
				AudioSystemStatusRemoteEntity? entityStatus;
				var key = Path.GetFileName(path);
				try
				{
					pbAudioRemoteEntityStatus pb;
					using (var file = File.OpenRead(path))
						pb = Serializer.Deserialize<pbAudioRemoteEntityStatus>(file);
					if (string.IsNullOrWhiteSpace(key))
						key = pb.Id;
					entityStatus = pb.ToArmonia();
				}
				catch (Exception exception)
				{
					exception.LogAsError($"Exception while deserializing remote entity {path} status");
					entityStatus = null;
				}
				return (key, entityStatus);
			});
		}

		#endregion
		
		#region Exporting

		#region Using Common.ExportAudioSystemParams

		/// <summary>
		/// Execute a full export of the current loaded asd file with the given save mode
		/// </summary>
		/// <param name="path">Audio system file path</param>
		/// <param name="data">Export parameters</param>
		/// <returns>If the file has been exported.</returns>
		public static bool ExportAudioSystem(string path, AudioSystemV2Manager.ExportAudioSystemParams data, bool isTemplate)
		{
			// Null parameters or a null AudioSystem return false before any status or temp files
			// are created.
			if (data?.AudioSystem == null)
				return false;

			string? archiveFolderPath = null;
			string? tempPath = null;
			try
			{
				// CreateArmoniaStatus returns a task that is read with .Result, so this thread
				// blocks until the status is built. A null status ends the export with false, and
				// the finally block still clears the progress text.
				AudioSystemImportExportCommon.SaveStatusSaving("Armonia status", -1);

				var status = ArmoniaStatusHelper.CreateArmoniaStatus(data.AudioSystem, isTemplate, data.ForceLocal).Result;
				if (status == null) return false;

				// Everything written below goes under this unique folder and becomes the archive
				// contents. The finally block deletes it on every return path, the early ones
				// included.
				archiveFolderPath = GarsalinSDK.IO.TempManager.GetUniqueTempFolder();

				//entities
				var entities = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.ENTITIES_SUBFOLDER);
				// Each of the four subfolders is created even when its collection is empty, so the
				// folder holds all four before compression. Import lists each one with
				// Directory.GetFiles, which throws for a missing folder.
				if (Directory.Exists(entities))
					Directory.Delete(entities, true);
				Directory.CreateDirectory(entities);

				//remote entities
				var remoteEntities = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.REMOTE_ENTITIES_SUBFOLDER);
				if (Directory.Exists(remoteEntities))
					Directory.Delete(remoteEntities, true);
				Directory.CreateDirectory(remoteEntities);

				//features
				var features = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.FEATURES_SUBFOLDER);
				if (Directory.Exists(features))
					Directory.Delete(features, true);
				Directory.CreateDirectory(features);

				//plugin
				var plugins = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.PLUGINS_SUBFOLDER);
				if (Directory.Exists(plugins))
					Directory.Delete(plugins, true);
				Directory.CreateDirectory(plugins);

				//layout
				// Import reads it back from this file. A layout that cannot be serialized is logged
				// by TryGetArmoniaLayoutData and the project is saved without it.
				if (AudioSystemImportExportCommon.TryGetArmoniaLayoutData(out var layoutData))
					File.WriteAllText(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.LAYOUT_FILE), layoutData);

				//dante
				if (!string.IsNullOrEmpty(status.DanteManagerData))
				{
					// The file is written only for non-empty data. On import, DanteManagerData is
					// set only when the file exists, so an empty value is simply left unset.
					File.WriteAllText(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.DANTE_DEVICES_FILE), status.DanteManagerData);
				}

				//inst sys
				var instSysPath = status.InstSysDataPath;
				if (!string.IsNullOrEmpty(instSysPath))
				{
					// A failed copy of the install folder aborts the export with false; the
					// finally block removes the partial folder.
					var instSysArchivePath = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.INSTALL_SYS_FOLDER);
					GarsalinSDK.IO.Directory.Ensure(instSysArchivePath);
					if (!GarsalinSDK.IO.Directory.TryCopy(instSysPath!, instSysArchivePath, true))
						return false;
				}

				//PLUGINS
				foreach (var (blockId, blockStatus) in status.Plugins)
				{
					// Each plugin becomes one protobuf file named by its id. Import uses that file
					// name as the dictionary key, so every id must be a valid file name. The using
					// declaration closes each file at the end of its iteration.
					var protoBlock = blockStatus.ToProtobuf();
					using var file = File.Create(Path.Combine(plugins, blockId));
					Serializer.Serialize(file, protoBlock);
				}

				//FEATURES
				foreach (var (blockId, blockStatus) in status.Features)
				{
					// Features use the same block serialization as plugins but go to their own
					// subfolder, so import can tell the two apart.
					var protoBlock = blockStatus.ToProtobuf();
					using var file = File.Create(Path.Combine(features, blockId));
					Serializer.Serialize(file, protoBlock);
				}

				//ENTITIES
				foreach (var (entityId, entityStatus) in status.Entities)
				{
					// Entities are written one file per id, which is read back by
					// getEntityStatusAsync.
					var protoEntity = entityStatus.ToProtobuf();
					using var file = File.Create(Path.Combine(entities, entityId));
					Serializer.Serialize(file, protoEntity);
				}

				//REMOTE ENTITIES
				foreach (var (remoteEntityId, remoteEntityStatus) in status.RemoteEntities)
				{
					// Remote entities are written one file per id, which is read back by
					// getRemoteEntityStatusAsync.
					var protoEntity = remoteEntityStatus.ToProtobuf();
					using var file = File.Create(Path.Combine(remoteEntities, remoteEntityId));
					Serializer.Serialize(file, protoEntity);
				}

				//VALIDATE THE SCREENSHOT
				IShell shell = IoC.Get<IShell>();
				var screenShot = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.PREVIEW_FILE);
				// A fresh screenshot is taken only when the selected pane supports previews and
				// reports that a valid one can be taken. Otherwise the last stored preview is
				// copied; the result of TryCopy is not checked, so a failed copy leaves the
				// archive without a preview but does not stop the export.
				if (shell.SelectedPane is ISupportPreview supportP && supportP.CanTakeAValidScreenshot())
				{
					AudioSystemV2Manager.TakeApplicationScreenshot(screenShot);
				}
				else
				{
					GarsalinSDK.IO.File.TryCopy(shell.LastPreviewPath, screenShot, true);
				}

				AudioSystemImportExportCommon.SaveStatus(Armonia.Common.Localization.TextKeysArmoniaCommon.ZipData, -1);
				// The temp archive is created in the temp folder, outside the folder it compresses,
				// so the compressor never reads its own output. It is removed in the finally block.
				tempPath = GarsalinSDK.IO.TempManager.GetUniqueTempFileName(".tmp");
				// Compression failure returns false, and the finally block still deletes both the
				// folder and any partial archive.
				if (!SevenZipHelper.CompressFolder(archiveFolderPath, tempPath, false))
					return false;
				// The application name, global version and version type are stored with the
				// archive; ImportAudioSystem compares them to warn about files from other software
				// or versions.
				var appInfo = new SoftwareInfoStatus(IoC.Get<GarsalinSDK.Interfaces.IApplicationInfo>().Name,
					VersionHandler.GlobalVersion,
					VersionHandler.Type);
				// The export succeeds only if the helper writes the final file at path from the
				// compressed archive and the system info.
				return AudioSystemV4Helper.CreateAudioSystemStatus(tempPath, path, status.SystemInfo, appInfo);
			}
			catch (Exception e)
			{
				// Any exception thrown in the steps above, including one from a .Result wait, is
				// logged with the target path and reported as false.
				e.LogAsError($"Exception exporting audio system to '{path}'");
				return false;
			}
			finally
			{
				//cleanup
				AudioSystemImportExportCommon.SaveStatusEmpty();
				// Both paths stay null until they are assigned, so cleanup removes only what was
				// actually created.
				if (!string.IsNullOrWhiteSpace(archiveFolderPath))
					System.IO.Directory.Delete(archiveFolderPath, true);
				if (!string.IsNullOrWhiteSpace(tempPath))
					File.Delete(tempPath);
			}
		}

		#endregion

		#region World

		/// <summary>
		/// Execute a full import of the given asd file
		/// </summary>
		/// <param name="path">Audio system file path</param>
		/// <param name="data">`out` asd loaded from file</param>
		/// <returns>If the data loaded form the file are valid, so the file has been imported.</returns>
		public static bool ImportAudioSystem(string path, [MaybeNullWhen(false)] out AudioSystemStatus data, bool loadAsTemplate)
		{
			string? archiveFolderPath = null;
			try
			{
				AudioSystemImportExportCommon.SaveStatus(Armonia.Common.Localization.TextKeysArmoniaCommon.UnzipData, -1);
				// ExtractAudioSystemStatus unwraps the file into a temp archive and returns the
				// system info, the stored software info and whether the file was in the latest
				// format.
				if (!AudioSystemV4Helper.ExtractAudioSystemStatus(path, out var tempFile, out var wasFileLastVersion, out var systemInfo, out var appInfo))
				{
					data = null;
					return false;
				}

				// These checks only log a warning, and the import continues. They are exclusive
				// and checked in order: a different name wins, a newer version is checked only for
				// the same name, and a non-official type only when neither applies.
				if (appInfo.Name != IoC.Get<GarsalinSDK.Interfaces.IApplicationInfo>().Name)
				{
					LogManager.WriteWarning($"The system file {path} was created with a different software named '{appInfo.Name}' ver {appInfo.Version} {VersionHandler.ToSuffix(appInfo.VersionType)}");
				}
				else if (appInfo.Version > VersionHandler.GlobalVersion)
				{
					LogManager.WriteWarning($"The system file {path} was created with a newer version of '{appInfo.Name}' ({appInfo.Version} {VersionHandler.ToSuffix(appInfo.VersionType)}), some unknown fields could no be loaded");
				}
				else if (appInfo.VersionType != VersionType.Official)
				{
					LogManager.WriteWarning($"The system file {path} was created with an {appInfo.VersionType} version of '{appInfo.Name}' (ver {appInfo.Version}), it is dangerous to use unofficial versions.");
				}

				// If extraction fails, the method returns false, and the finally block removes the
				// folder.
				archiveFolderPath = GarsalinSDK.IO.TempManager.GetUniqueTempFolder();
				if (!SevenZipHelper.Extract(tempFile, archiveFolderPath))
				{
					data = null;
					return false;
				}

				// The new status starts from the system info stored in the file wrapper; the
				// archive contents are added to it below.
				var status = new ArmoniaStatus(systemInfo);

				//LAYOUT
				var layoutFilePath = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.LAYOUT_FILE);
				if (File.Exists(layoutFilePath))
				{
					// The layout is optional; a file saved without one leaves LayoutData unset.
					status.LayoutData = File.ReadAllText(layoutFilePath);
				}

				//dante
				var danteFile = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.DANTE_DEVICES_FILE);
				if (File.Exists(danteFile))
				{
					status.DanteManagerData = File.ReadAllText(danteFile);
				}

				//inst sys
				var instSysPath = Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.INSTALL_SYS_FOLDER);
				// This path points inside the extraction folder that the finally block deletes, so
				// it stays valid only until this method returns.
				if (System.IO.Directory.Exists(instSysPath))
					status.InstSysDataPath = instSysPath;

				// All four read tasks are started before any result is waited on, so the folders
				// are deserialized together. The loops below then block on each .Result in turn.
				var entityStatusTask = System.IO.Directory.GetFiles(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.ENTITIES_SUBFOLDER)).SelectAsync(getEntityStatusAsync);
				var remoteEntityStatusTask = System.IO.Directory.GetFiles(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.REMOTE_ENTITIES_SUBFOLDER)).SelectAsync(getRemoteEntityStatusAsync);
				var featureStatusTask = System.IO.Directory.GetFiles(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.FEATURES_SUBFOLDER)).SelectAsync(getBlockStatusAsync);
				var pluginStatusTask = System.IO.Directory.GetFiles(Path.Combine(archiveFolderPath, AudioSystemImportExportCommon.PLUGINS_SUBFOLDER)).SelectAsync(getBlockStatusAsync);

				//Entities
				foreach (var (entityId, entityStatus) in entityStatusTask.Result)
				{
					// A single unreadable file aborts the whole import, and results already added
					// or not yet read are discarded.
					if (entityStatus == null)
					{
						data = null;
						return false;
					}
					status.Entities.Add(entityId, entityStatus);
				}

				//Remote Entities
				foreach (var (entityId, entityStatus) in remoteEntityStatusTask.Result)
				{
					if (entityStatus == null)
					{
						data = null;
						return false;
					}
					status.RemoteEntities.Add(entityId, entityStatus);
				}

				//Features
				foreach (var (featureId, featureStatus) in featureStatusTask.Result)
				{
					if (featureStatus == null)
					{
						data = null;
						return false;
					}

					status.Features.Add(featureId, featureStatus);
				}

				//Plugins
				foreach (var (pluginId, pluginStatus) in pluginStatusTask.Result)
				{
					if (pluginStatus == null)
					{
						data = null;
						return false;
					}

					status.Plugins.Add(pluginId, pluginStatus);
				}

				// Non-cloud projects take their name from the file name; for example, "Hall.asd"
				// becomes the system name "Hall".
				if (!status.SystemInfo.IsCloudProject)
				{
					status.SystemInfo.SystemName = Path.GetFileNameWithoutExtension(path);
				}

				// LoadArmoniaStatus is waited on with .Result and applies the status. It runs
				// before the extraction folder is deleted.
				if (!ArmoniaStatusHelper.LoadArmoniaStatus(status, loadAsTemplate).Result)
				{
					data = null;
					return false;
				}

				// The loaded content is applied through LoadArmoniaStatus; the returned object
				// carries only the WasFileLastVersion flag.
				data = new AudioSystemStatus()
				{
					WasFileLastVersion = wasFileLastVersion,
				};
				return true;
			}
			catch (Exception e)
			{
				// Any exception, such as a missing subfolder in GetFiles, is logged and gives
				// false with null data.
				e.LogAsError("Exception while importing audio system file");
				data = null;
				return false;
			}
			finally
			{
				//cleanup
				if (System.IO.Directory.Exists(archiveFolderPath)) 
					GarsalinSDK.IO.Directory.TryDelete(archiveFolderPath, true);
				// Directory.Exists returns false for a null path, so the folder removal is skipped
				// when extraction never started. The progress text is cleared last.
				AudioSystemImportExportCommon.SaveStatusEmpty();
			}

		}

		#endregion

		#endregion
	}

}
