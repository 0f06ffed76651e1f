/*
 * Base of the native messaging host. StartListen reads framed requests from stdin on the calling
 * thread and passes each one to the subclass's ProcessRequestMessage; it stops at end of input or
 * after disposal. SendMessage writes responses to stdout, and ReadMessage and WriteMessage keep
 * the length prefix little-endian whatever the machine's byte order. The manifest methods write
 * per-browser JSON files next to the assembly and record their paths under current-user registry
 * keys. Register acts only on manifests that exist, so SaveManifest must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sollenix.BrowserExtensionHost.AssistantApi;
using SolleNix.Utils.Base.Logging;
using Sollenix.BrowserExtensionHost.Helpers;
using Sollenix.BrowserExtensionHost.Messages;

namespace Sollenix.BrowserExtensionHost.Host
{
    /// <summary>
    /// Native messaging host: a browser starts it and talks to it over stdin and stdout, each message being a
    /// 4-byte little-endian length followed by that many bytes of UTF-8 JSON. It also saves and registers the
    /// browsers' manifests that point at it.
    /// </summary>
    public abstract class BasicHost : IHostOperations
    {
        /// <summary>
        /// Serializes SendMessage, so a header and body written by two threads can't interleave on
        /// stdout.
        /// </summary>
        private readonly object writeLock = new object();

        /// <summary>
        /// Checked only between messages. A loop blocked inside Read keeps waiting until input
        /// arrives or closes.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The host logs through the program's listener, whatever file name it is given.
        /// </summary>
        protected BasicHost(string logFileName)
        {
        }

        public abstract void Start();

        public abstract void Stop();

        protected abstract void ProcessRequestMessage(RequestMessage requestMessage);

        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Reads requests from stdin until the browser closes it.
        /// </summary>
        protected void StartListen()
        {
            using (var input = Console.OpenStandardInput())
            {
                string json;
                // The loop ends on null, which means a clean end of stream at a frame boundary. A
                // truncated frame or a negative length throws out of StartListen instead.
                while (!this.disposed && (json = ReadMessage(input)) != null)
                {
                    RequestMessage request;
                    try
                    {
                        request = JsonConvert.DeserializeObject<RequestMessage>(json);
                    }
                    catch (JsonException ex)
                    {
                        // An unknown command or a malformed request: answered with an error when it has an id.
                        Logger.Error(BrowserExtensionHostConstants.MESSAGE_READ_FAILED, ex);
                        // JObject.Parse throws on text that isn't a JSON object, and that
                        // exception leaves StartListen. Only valid JSON with an id gets the error
                        // reply.
                        var id = (JObject.Parse(json) as JObject)?.Value<string>("id");
                        if (id != null)
                        {
                            this.SendMessage(new ResponseMessage(id) { CommandResult = CommandResult.error });
                        }

                        continue;
                    }

                    // DeserializeObject returns null for the literal null or empty text, which is
                    // skipped without a reply.
                    if (request != null)
                    {
                        this.ProcessRequestMessage(request);
                    }
                }
            }
        }

        protected void SendMessage(ResponseMessage responseMessage)
        {
            lock (this.writeLock)
            {
                var output = Console.OpenStandardOutput();
                // Each response is serialized, written and flushed before the lock is released.
                WriteMessage(output, JsonConvert.SerializeObject(responseMessage));
            }
        }

        /// <summary>
        /// One framed message, or null at the end of the stream.
        /// </summary>
        public static string ReadMessage(Stream input)
        {
            var header = ReadExactly(input, 4);
            if (header == null)
            {
                return null;
            }

            // Example: header bytes 10 00 00 00 give 16. On a big-endian machine the bytes are
            // reversed first so the result is the same.
            var length = BitConverter.ToInt32(header, 0);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(header);
                length = BitConverter.ToInt32(header, 0);
            }

            // A header with its top bit set, such as 00 00 00 80, reads as -2147483648 and is
            // rejected with that number as the message.
            if (length < 0)
            {
                throw new InvalidDataException(length.ToString());
            }

            // A length of 0 returns an empty buffer without reading, so the message is "", which
            // StartListen then skips.
            var body = ReadExactly(input, length);
            if (body == null)
            {
                // ReadExactly returns null only when nothing at all was read, so a stream that
                // ends right after the header is reported as an error here.
                throw new EndOfStreamException();
            }

            return Encoding.UTF8.GetString(body);
        }

        public static void WriteMessage(Stream output, string json)
        {
            var body = Encoding.UTF8.GetBytes(json);
            // The prefix counts bytes, not characters: "é" adds 2 to the length.
            var header = BitConverter.GetBytes(body.Length);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(header);
            }

            output.Write(header, 0, header.Length);
            output.Write(body, 0, body.Length);
            // Flushed per message so the browser receives each frame at once.
            output.Flush();
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            // Read may return fewer bytes than asked, so the loop accumulates until count bytes
            // have arrived.
            while (read < count)
            {
                var n = input.Read(buffer, read, count - read);
                // Null signals end of stream only before the first byte. A stream that ends
                // partway through a frame throws instead.
                if (n <= 0 && read == 0)
                {
                    return null;
                }

                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }

                read += n;
            }

            return buffer;
        }

        #region Manifests

        /// <summary>
        /// GetIdentity throws KeyNotFoundException for a Browser value with no entry here. Register
        /// and UnRegister enumerate every Browser value, so each value needs an entry.
        /// </summary>
        private static readonly Dictionary<Browser, string> RegistryLocations = new Dictionary<Browser, string>
        {
            { Browser.Chrome, @"Software\Google\Chrome\NativeMessagingHosts\" },
            { Browser.Firefox, @"Software\Mozilla\NativeMessagingHosts\" },
            { Browser.Cliqz, @"Software\Cliqz\NativeMessagingHosts\" },
            { Browser.Waterfox, @"Software\Waterfox\NativeMessagingHosts\" },
            { Browser.MSEdge, @"Software\Microsoft\Edge\NativeMessagingHosts\" }
        };

        private static BrowserManifestIdentity GetIdentity(Browser browser)
        {
            // Manifests live in the assembly's folder under names such as "chrome_manifest.json",
            // built from the lower-cased enum name.
            var directory = Path.GetDirectoryName(typeof(BasicHost).Assembly.Location);
            return new BrowserManifestIdentity
            {
                RegHostNameLocation = RegistryLocations[browser] + BrowserExtensionHostConstants.NATIVE_HOST_NAME,
                ManifestPath = Path.Combine(directory, browser.ToString().ToLowerInvariant() + "_manifest.json")
            };
        }

        /// <summary>
        /// Writes one manifest per browser, naming this executable and the extensions allowed to start it.
        /// </summary>
        public void SaveManifest(string description, Dictionary<Browser, string[]> allowedExtensionIds)
        {
            // The entry assembly's location is the executable named in the manifest. This assembly
            // is used when there is no entry assembly.
            var executablePath = (Assembly.GetEntryAssembly() ?? typeof(BasicHost).Assembly).Location;
            foreach (var pair in allowedExtensionIds)
            {
                var identity = GetIdentity(pair.Key);
                // A null extension list becomes an empty array.
                var manifest = new Manifest(pair.Key, BrowserExtensionHostConstants.NATIVE_HOST_NAME, description, executablePath, pair.Value ?? new string[0]);
                // Overwrites any existing manifest at that path.
                File.WriteAllText(identity.ManifestPath, JsonConvert.SerializeObject(manifest, Formatting.Indented));
                Logger.Info(BrowserExtensionHostConstants.MANIFEST_SAVED, pair.Key, identity.ManifestPath);
            }
        }

        /// <summary>
        /// Points each browser whose manifest was saved at it.
        /// </summary>
        public void Register()
        {
            foreach (Browser browser in Enum.GetValues(typeof(Browser)))
            {
                var identity = GetIdentity(browser);
                if (!File.Exists(identity.ManifestPath))
                {
                    continue;
                }

                // CreateSubKey opens the key or creates it, for example
                // Software\Google\Chrome\NativeMessagingHosts\com.sollenix.browser_extension_host
                // under HKCU. Its default value is then set to the manifest path.
                using (var key = Registry.CurrentUser.CreateSubKey(identity.RegHostNameLocation))
                {
                    key.SetValue(string.Empty, identity.ManifestPath);
                }

                Logger.Info(BrowserExtensionHostConstants.MANIFEST_REGISTERED, identity.ManifestPath, identity.RegHostNameLocation);
            }
        }

        /// <summary>
        /// Removes the browsers' registrations and the manifests.
        /// </summary>
        public void UnRegister()
        {
            foreach (Browser browser in Enum.GetValues(typeof(Browser)))
            {
                var identity = GetIdentity(browser);
                // With false, a missing key raises no exception, so browsers that were never
                // registered are passed over.
                Registry.CurrentUser.DeleteSubKeyTree(identity.RegHostNameLocation, false);
                if (File.Exists(identity.ManifestPath))
                {
                    File.Delete(identity.ManifestPath);
                }

                Logger.Info(BrowserExtensionHostConstants.MANIFEST_UNREGISTERED, identity.RegHostNameLocation);
            }
        }

        #endregion

        public void Dispose()
        {
            // A second call does nothing, so OnDispose runs at most once.
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.OnDispose();
        }
    }
}
