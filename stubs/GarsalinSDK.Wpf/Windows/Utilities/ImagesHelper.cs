// Stand-in for the vendor SDK's image helpers.
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GarsalinSDK.Diagnostics.Logging;

namespace GarsalinSDK.Windows.Utilities
{
    /// <summary>Image file helpers.</summary>
    public static class ImagesHelper
    {
        /// <summary>Writes a copy of the image scaled to the size, as PNG; false when it fails.</summary>
        public static bool ResizeImage(string sourcePath, string targetPath, int width, int height)
        {
            try
            {
                BitmapSource source;
                using (var input = File.OpenRead(sourcePath))
                    source = BitmapFrame.Create(input, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                var scaled = new TransformedBitmap(source, new ScaleTransform((double)width / source.PixelWidth, (double)height / source.PixelHeight));
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(scaled));
                using var output = File.Create(targetPath);
                encoder.Save(output);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError($"Could not resize the image '{sourcePath}': {ex.Message}");
                return false;
            }
        }
    }
}
