/*
 * Downloads an image with WebClient and wraps the bytes in a frozen WPF BitmapImage. Download
 * errors are logged and rethrown to the caller.
 */
namespace Sollenix.Burn.Commons
{
    using System;
    using System.IO;
    using System.Net;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public static class NetworkUtils
    {
        public static ImageSource LoadImage(Uri imageUri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            // The whole image is held in a MemoryStream. Freeze makes the image read-only so it
            // can be used from threads other than the creating one.
            image.StreamSource = new MemoryStream(DownloadData(imageUri));
            image.EndInit();
            image.Freeze();
            return image;
        }

        private static byte[] DownloadData(Uri remoteUri)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadData(remoteUri);
                }
            }
            catch (Exception e)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on download image: {0}.", e);
                // A bare throw rethrows with the original stack trace after logging.
                throw;
            }
        }
    }
}
