// Replacement for the framework's element image helpers (WelmeLio.Core.WPFGUI.Helper); called members only.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelmeLio.Core.WPFGUI.Helper
{
    /// <summary>Pictures of a shown element (e.g. a chart): to the clipboard, or to an image file.</summary>
    public static class ElementImageHelper
    {
        public static void CopyElementImageToClipboard(this FrameworkElement element)
        {
            BitmapSource image = RenderElement(element);
            if (image != null)
            {
                Clipboard.SetImage(image);
            }
        }

        /// <summary>Saves the picture in the format the file's extension names (.jpg, .bmp, .gif, .tif), else PNG.</summary>
        public static void SaveElementAsImage(this FrameworkElement element, String fileName)
        {
            BitmapSource image = RenderElement(element);
            if (image == null || String.IsNullOrEmpty(fileName))
            {
                return;
            }

            BitmapEncoder encoder;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                default:
                    encoder = new PngBitmapEncoder();
                    break;
            }
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }

        private static BitmapSource RenderElement(FrameworkElement element)
        {
            if (element == null || element.ActualWidth <= 0 || element.ActualHeight <= 0)
            {
                return null;
            }

            var bitmap = new RenderTargetBitmap((Int32)Math.Ceiling(element.ActualWidth), (Int32)Math.Ceiling(element.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(element), null, new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            }
            bitmap.Render(visual);
            return bitmap;
        }
    }
}
