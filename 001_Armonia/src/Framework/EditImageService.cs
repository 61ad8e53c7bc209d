/*
 * Opens an image path through LinkOpener. A null or empty path does nothing, and any exception is
 * logged as an error with the path and exception text instead of being passed on.
 */
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Utilities;
using System;
using System.ComponentModel.Composition;

namespace Armonia.Framework
{
    [Export(typeof(IEditImageService))]
    public class EditImageService : IEditImageService
    {
        void IEditImageService.EditImage(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    LinkOpener.TryOpenPath(path);
                }
                catch (Exception ex)
                {
                    LogManager.Write(LogMessageType.Error, $"Could not open file '{path}'{Environment.NewLine}{ex}");
                }
            }
        }
    }
}
