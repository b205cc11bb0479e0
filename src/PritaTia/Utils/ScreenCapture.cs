using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace PritaTia.Utils
{
    /// <summary>
    /// Utilidad para capturar la pantalla como imagen
    /// </summary>
    public static class ScreenCapture
    {
        /// <summary>
        /// Captura la pantalla completa y la convierte a BitmapImage
        /// </summary>
        public static BitmapImage? CaptureScreen()
        {
            // Returns null on any failure instead of throwing, so callers must handle a null
            // image.
            try
            {
                System.Diagnostics.Debug.WriteLine("[ScreenCapture] Starting screen capture...");
                
                // Capturar pantalla
                using var screenshot = CapturePrimaryScreen();
                if (screenshot == null)
                {
                    System.Diagnostics.Debug.WriteLine("[ScreenCapture] screenshot is null");
                    return null;
                }

                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] screenshot captured: {screenshot.Width}x{screenshot.Height}");

                // Convertir Bitmap a BitmapImage
                var bitmapImage = BitmapToBitmapImage(screenshot);
                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] bitmapImage: {bitmapImage?.Width}x{bitmapImage?.Height}");
                return bitmapImage;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] Error: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Captura la pantalla primaria
        /// </summary>
        private static Bitmap? CapturePrimaryScreen()
        {
            try
            {
                // Obtener información de la pantalla primaria
                var width = System.Windows.Forms.Screen.PrimaryScreen!.Bounds.Width;
                // Size is the primary screen's bounds in physical pixels. Only the primary screen
                // is copied, starting at its top-left corner (0,0).
                var height = System.Windows.Forms.Screen.PrimaryScreen!.Bounds.Height;

                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] Screen size: {width}x{height}");

                // Crear un bitmap del tamaño de la pantalla
                var bitmap = new Bitmap(width, height);
                // The Graphics object is disposed here, but the bitmap itself is handed back to
                // the caller.
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // Obtener información de la ubicación de la pantalla
                    var sourcePoint = new System.Drawing.Point(0, 0);
                    var destPoint = new System.Drawing.Point(0, 0);
                    var size = new System.Drawing.Size(width, height);

                    graphics.CopyFromScreen(sourcePoint, destPoint, size);
                }

                return bitmap;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] CapturePrimaryScreen error: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Convierte un System.Drawing.Bitmap a System.Windows.Media.Imaging.BitmapImage
        /// </summary>
        private static BitmapImage? BitmapToBitmapImage(Bitmap bitmap)
        {
            try
            {
                // A PNG round-trip gives WPF an encoded stream that BitmapImage can decode.
                using (var stream = new MemoryStream())
                {
                    // Convertir a PNG en stream
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;

                    // Crear BitmapImage desde el stream
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                    // when the using block ends.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                    // Freezing makes the image read-only and usable from threads other than the
                    // one that created it.
                    bitmapImage.Freeze(); // Hacer thread-safe

                    return bitmapImage;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[ScreenCapture] BitmapToBitmapImage error: {ex.Message}");
                return null;
            }
        }
    }
}
