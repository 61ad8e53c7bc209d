namespace Armonia.Model
{
    #region Using Directives

    using System;
    using System.IO;
    using System.IO.Compression;

    using GarsalinSDK.Audio.Entities.Status;
    using GarsalinSDK.Diagnostics.Logging;
    using GarsalinSDK.Extensions;
    using GarsalinSDK.IO;
    using GarsalinSDK.Serialization;

    using Directory = System.IO.Directory;
    using File = System.IO.File;
    using Path = System.IO.Path;

    #endregion Using Directives

    /// <summary>
    /// Reads and writes the audio system file of the first version (".paw"): a zip archive that
    /// holds the whole audio system status in one binary file.
    /// </summary>
    public static class AudioSystemV1Manager
    {
        #region Public Methods

        /// <summary>
        /// Writes <paramref name="status"/> as a ".paw" file.
        /// </summary>
        /// <param name="path">The path of the file to write.</param>
        /// <param name="status">The audio system status.</param>
        /// <returns><c>true</c> if the file was written; otherwise, <c>false</c>.</returns>
        public static bool ExportAudioSystemStatus(string path, AudioSystemStatus status)
        {
            if (status == null)
                return false;

            var workingFolder = TempManager.GetUniqueTempFolder();
            try
            {
                using (Stream s = File.Create(Path.Combine(workingFolder, AudioSystemImportExportCommon.SYSTEM_FILE)))
                {
                    Serializer<AudioSystemStatus>.SaveBinary(status, s, VersionAgnosticSerializationBinder.Default);
                }

                if (File.Exists(path))
                    File.Delete(path);

                ZipFile.CreateFromDirectory(workingFolder, path);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Exception while exporting audio system file {path}"));
                return false;
            }
            finally
            {
                Directory.Delete(workingFolder, true);
            }
        }

        /// <summary>
        /// Reads the audio system status of a ".paw" file already extracted to
        /// <paramref name="folder"/>.
        /// </summary>
        /// <param name="folder">The folder the file was extracted to.</param>
        /// <param name="data">The audio system status read, or <c>null</c>.</param>
        /// <returns><c>true</c> if the status was read; otherwise, <c>false</c>.</returns>
        public static bool ImportAudioSystemStatus(string folder, out AudioSystemStatus data)
        {
            using (Stream s = File.OpenRead(Path.Combine(folder, AudioSystemImportExportCommon.SYSTEM_FILE)))
            {
                data = Serializer<AudioSystemStatus>.LoadBinary(s);
            }

            return data != null;
        }

        #endregion Public Methods
    }
}
