/*
 * Exports, through MEF, an IOpenFileService that opens a path with LinkOpener and logs any
 * exception together with the path instead of letting it reach the caller.
 */
using System;
using System.ComponentModel.Composition;

using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Utilities;

namespace Armonia.Framework
{
    [Export(typeof(IOpenFileService))]
    public class OpenFileService : IOpenFileService
    {
        /// <summary>
        /// Implemented explicitly, so it can be called only through the interface.
        /// </summary>
        void IOpenFileService.OpenFile(string path)
        {
            try
            {
                LinkOpener.TryOpenPath(path);
            }
            catch (Exception ex)
            {
                LogManager.Write(LogMessageType.Error, $"Could not open file '{path}'" + Environment.NewLine + ex);
            }
        }
    }
}
