/*
 * Exports, through MEF, an IOpenFolderService that opens a path with LinkOpener and logs any
 * exception together with the path instead of letting it reach the caller.
 */
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.MVVM.Interfaces;
using System;
using System.ComponentModel.Composition;
using GarsalinSDK.Utilities;

namespace Armonia.Framework
{
    [Export(typeof(IOpenFolderService))]
    public class OpenFolderService : IOpenFolderService
    {
        /// <summary>
        /// Implemented explicitly, so it can be called only through the interface.
        /// </summary>
        void IOpenFolderService.OpenFolder(string path)
        {
            try
            {
                LinkOpener.TryOpenPath(path);
            }
            catch (Exception ex)
            {
                LogManager.Write(LogMessageType.Error, $"Could not open folder '{path}'" + Environment.NewLine + ex);
            }
        }
    }
}
