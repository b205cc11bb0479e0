/*
 * Turns image bytes into a frozen BitmapImage: OnLoad decodes the whole stream during EndInit, so
 * the MemoryStream can be disposed on return, and Freeze lets other threads use the image.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace PritaTia.Helpers;

/// <summary>
/// Helper for image operations
/// </summary>
public static class ImageHelper
{
    public static BitmapImage ByteArrayToBitmapImage(byte[] byteArray)
    {
        using var stream = new MemoryStream(byteArray);
        var image = new BitmapImage();
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = stream;
        image.EndInit();
        image.Freeze();
        return image;
    }
}
