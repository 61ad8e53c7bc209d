// Stand-in for the vendor SDK's screenshot helper.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GarsalinSDK.Controls.Screenshot
{
    /// <summary>Saves pictures of WPF elements.</summary>
    public static class ScreenshotManager
    {
        /// <summary>Renders the element at the scale and resolution and saves it as a PNG file.</summary>
        public static void Take(FrameworkElement element, string outputPath, double scale, int dpi)
        {
            var width = Math.Max(1, (int)(element.ActualWidth * scale * dpi / 96.0));
            var height = Math.Max(1, (int)(element.ActualHeight * scale * dpi / 96.0));
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.PushTransform(new ScaleTransform(scale, scale));
                context.DrawRectangle(new VisualBrush(element), null, new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            }
            var bitmap = new RenderTargetBitmap(width, height, dpi, dpi, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var stream = File.Create(outputPath);
            encoder.Save(stream);
        }
    }
}
