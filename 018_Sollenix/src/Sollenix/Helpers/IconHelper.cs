/*
 * Loads and stores icons as WPF BitmapSource objects in three ways: by pulling the associated icon
 * out of a local file, by fetching an image from a URL with a disk cache, and by keeping a store
 * of icons saved under new GUID identifiers. The URL cache and the GUID store share
 * Settings.Locations.ApplicationIconsDirectory and the PNG writer SaveBitmapSource. GetIcon logs
 * every failure and falls back to the caller's default image, while the other public methods log
 * and rethrow.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Sollenix.Commons.Files;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Size = System.Drawing.Size;
using Settings = Sollenix.Commons.Settings;

#endregion

namespace Sollenix.Helpers
{
    /// <summary>
    /// Being abstract with only static members, the class cannot be instantiated and is used only
    /// through its static methods.
    /// </summary>
    public abstract class IconHelper
    {
        /// <summary>
        /// Tries extract icon from file by path.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <returns>Extracted icon. If can't extract, then null.</returns>
        public static BitmapSource GetIconFromFile(string path, Size preferredSize = new Size())
        {
            Logger.Info("Try to extract icon from file.");

            try
            {
                // An empty path or a missing file yields null instead of an exception; only
                // failures during extraction or conversion reach the catch and are rethrown.
                if (String.IsNullOrEmpty(path))
                {
                    Logger.Error("Invalid path to file: {0}.", path);
                    return null;
                }
                if (!File.Exists(path))
                {
                    Logger.Error("Invalid path to file: {0}.", path);
                    return null;
                }
                // The using block disposes the System.Drawing icon after the BitmapSource has been
                // built from its handle.
                using (var icon = Icon.ExtractAssociatedIcon(path))
                {
                    if (icon == null)
                        throw new InvalidOperationException("Can't extract icon from file");

                    // A default Size (0x0) means no preferred size, so the icon keeps its own
                    // dimensions; for example, passing 32x32 asks for FromWidthAndHeight(32, 32).
                    // Explicitly passing 0x0 behaves the same as omitting the argument.
                    var result = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                        (preferredSize == new Size()) ? BitmapSizeOptions.FromEmptyOptions() : BitmapSizeOptions.FromWidthAndHeight(preferredSize.Width, preferredSize.Height));

                    Logger.Info("Successfully extracted.");

                    return result;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error on extract associated icon from file with path: {0}, error: {1}.", path, ex);
                throw;
            }
        }

        /// <summary>
        /// Get icon from url. If can't get icon, return defaultImage.
        /// </summary>
        /// <param name="url">Icon url.</param>
        /// <param name="defaultImage">Default image. Will be returned, if can't get icon.</param>
        /// <returns>Returns icon or defaultImage, if can't get icon.</returns>
        public static BitmapSource GetIcon(string url, BitmapSource defaultImage)
        {
            // A null url skips both the cache and the download and returns defaultImage directly.
            if (url != null)
            {
                try
                {
                    // Hashing the URL gives a stable, digit-only file name, so the same URL always
                    // maps to the same cache file.
                    var sha256 = ResolveIconFileName(url);
                    var path = Path.Combine(Settings.Locations.ApplicationIconsDirectory, sha256);
                    // On a cache hit the image is loaded from disk and no request is made.
                    if (File.Exists(path))
                    {
                        return new BitmapImage(new Uri(path, UriKind.Absolute));
                    }

                        //Not found in cache, download.
                        var client = new GZipWebClient();
                        // The proxy is assigned before the using block, so the download goes
                        // through GlobalProxy.Instance.
                        client.Proxy = GlobalProxy.Instance;
                        using (client)
                        {
                            var data = client.DownloadData(url);
                            var memoryStream = new MemoryStream(data);
                            var result = new BitmapImage();
                            result.BeginInit();
                            result.StreamSource = memoryStream;
                            result.EndInit();

                            // The image is written to the cache before being returned. Any
                            // exception while saving is caught below, so the caller then receives
                            // defaultImage instead of the downloaded image.
                            SaveBitmapSource(result, path);
                            return result;
                        }
                }
                catch (Exception ex)
                {
                    // Errors from hashing, downloading, decoding or saving are logged and
                    // swallowed so that the method falls through to defaultImage.
                    Logger.Error("Error while getting icon from:{0}, Error:{1}", url, ex);
                }
            }
            return defaultImage;
        }

        /// <summary>
        /// Saves icon file to disk.
        /// </summary>
        /// <param name="path">Path to save file.</param>
        private static void SaveBitmapSource(BitmapSource icon, string path)
        {
            // FileMode.CreateNew throws an IOException if the file already exists, so this method
            // never overwrites a file and callers must supply a path that is not already taken.
            using (var iconFileStream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite))
            {
                var encoder = new PngBitmapEncoder();
                // The image is always written as a single-frame PNG, whatever format it was
                // decoded from.
                encoder.Frames.Add(BitmapFrame.Create(icon));
                encoder.Save(iconFileStream);
            }
        }

        /// <summary>
        /// Get SHA256 from text.
        /// Filename cannot contain some symbols like '&lt;', '&gt;' etc.
        /// </summary>
        private static string ResolveIconFileName(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);

            byte[] hash;
            using (var sha = new SHA256CryptoServiceProvider())
            {
                hash = sha.ComputeHash(data);
            }

            // string.Join writes each hash byte in decimal with no separator; for example, bytes
            // 1, 171 and 5 give "11715". The 32-byte hash therefore yields 32 to 96 digits,
            // followed by ".png".
            return string.Join("", hash) + ".png";
        }

        /// <summary>
        /// Saves icon into ApplicationIconsStore.
        /// </summary>
        /// <param name="icon">Icon to save.</param>
        /// <returns>Saved icon identifier.</returns>
        public static string SaveIconToStore(BitmapSource icon)
        {
            string result;
            try
            {
                Logger.Info("Save icon to store.");

                // Store identifiers are bare GUID strings with no extension. The caller keeps the
                // returned identifier and later passes it to GetIconFromStore or
                // RemoveItemFromStore.
                var identifier = Guid.NewGuid().ToString();
                var fullPath = Path.Combine(Settings.Locations.ApplicationIconsDirectory, identifier);

                SaveBitmapSource(icon, fullPath);

                Logger.Info("Successfully saved.");

                // The identifier is returned only after a successful write; any failure is logged
                // and rethrown.
                result = identifier;
            }
            catch (Exception ex)
            {
                Logger.Error("Error on save icon to store: {0}.", ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Gets icon from store.
        /// </summary>
        /// <param name="iconIdentifier">Icon identfier to get.</param>
        /// <returns>BitmapSource with icon. If icon not found, returns null.</returns>
        public static BitmapSource GetIconFromStore(string iconIdentifier)
        {
            try
            {
                // A null or empty identifier returns null without touching the disk.
                if (String.IsNullOrEmpty(iconIdentifier))
                {
                    return null;
                }
                var iconPath = Path.Combine(Settings.Locations.ApplicationIconsDirectory, iconIdentifier);
                // An identifier with no matching file returns null, whereas errors while loading
                // an existing file are logged and rethrown.
                if (File.Exists(iconPath))
                {
                    return new BitmapImage(new Uri(iconPath, UriKind.Absolute));
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.Error("Error on get icon from store: {0}.", ex);
                throw;
            }
        }

        /// <summary>
        /// Removes item from icons store.
        /// </summary>
        /// <param name="iconIdentifier">Icon identifer to remove.</param>
        public static void RemoveItemFromStore(string iconIdentifier)
        {
            try
            {
                // Both an empty identifier and a missing file make removal a silent no-op.
                if (String.IsNullOrEmpty(iconIdentifier))
                {
                    return;
                }

                var fileToDelete = Path.Combine(Settings.Locations.ApplicationIconsDirectory, iconIdentifier);
                if (!File.Exists(fileToDelete))
                {
                    return;
                }

                // Deletion is handed to FileUtils.DeleteQuietly only after the existence check has
                // passed.
                FileUtils.DeleteQuietly(fileToDelete);
            }
            catch (Exception ex)
            {
                Logger.Error("Error on remove icon from store: {0}.", ex);
                throw;
            }
        }
    }
}
