/*
 * Converts WPF bitmaps between BitmapSource and BitmapImage. The first method encodes the frame as
 * JPEG into memory and decodes those bytes into a new BitmapImage, so the result is lossy; the
 * second only upcasts, since BitmapImage derives from BitmapSource.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace BelveNex.Plugins.SystemPlugin.Capture
{
    public static class Converter
    {
        public static BitmapImage BitmapSourceToBitmapImage(BitmapSource bitmapSource)
        {
            var encoder = new JpegBitmapEncoder();
            var memoryStream = new MemoryStream();

            var bitmapImage = new BitmapImage();

            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            encoder.Save(memoryStream);

            bitmapImage.BeginInit();
            // A fresh stream over a copy of the bytes lets the encoder's stream be closed below.
            bitmapImage.StreamSource = new MemoryStream(memoryStream.ToArray());
            bitmapImage.EndInit();

            memoryStream.Close();

            return bitmapImage;
        }

        public static BitmapSource BitmapImageToBitmapSource(BitmapImage bitmapImage)
        {
            return bitmapImage;
        }
    }
}
