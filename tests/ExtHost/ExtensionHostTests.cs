/*
 * Drives the browser-extension host in two ways. It saves per-browser manifests, registers them
 * under the current user's registry and unregisters them. It also frames native-messaging messages
 * as a four-byte length followed by UTF-8 text. The registry test reads back the key's default
 * value to find the manifest file, then checks that file's contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Sollenix.BrowserExtensionHost;
using Sollenix.BrowserExtensionHost.Host;

namespace Sollenix.Tests.ExtHost
{
    /// <summary>
    /// The browser-extension host as the launcher's register and unregister switches and the browsers use it.
    /// </summary>
    [TestFixture]
    public class ExtensionHostTests
    {
        /// <summary>
        /// Chrome looks up native-messaging hosts under this per-user key, whose default value
        /// holds the manifest path.
        /// </summary>
        private const string CHROME_KEY = @"Software\Google\Chrome\NativeMessagingHosts\" + BrowserExtensionHostConstants.NATIVE_HOST_NAME;

        [Test]
        public void Host_SavesAndRegistersManifests_ThenUnregistersThem()
        {
            using (IHostOperations host = new AssistantHost())
            {
                // Only Chrome and Firefox get manifests here, which is why the Cliqz key is
                // expected to be absent below.
                host.SaveManifest("extension host", new Dictionary<Browser, string[]>
                {
                    { Browser.Chrome, new[] { "chrome-extension://abc/" } },
                    { Browser.Firefox, new[] { "assistant@example" } }
                });
                host.Register();

                string manifestPath;
                using (var key = Registry.CurrentUser.OpenSubKey(CHROME_KEY))
                {
                    Assert.IsNotNull(key);
                    // string.Empty selects the key's default value.
                    manifestPath = (string)key.GetValue(string.Empty);
                }

                var manifest = JObject.Parse(File.ReadAllText(manifestPath));
                Assert.AreEqual(BrowserExtensionHostConstants.NATIVE_HOST_NAME, (string)manifest["name"]);
                Assert.AreEqual("stdio", (string)manifest["type"]);
                Assert.AreEqual("chrome-extension://abc/", (string)manifest["allowed_origins"][0]);
                Assert.IsTrue(File.Exists((string)manifest["path"]));
                // A browser with no saved manifest is not registered.
                Assert.IsNull(Registry.CurrentUser.OpenSubKey(@"Software\Cliqz\NativeMessagingHosts\" + BrowserExtensionHostConstants.NATIVE_HOST_NAME));

                host.UnRegister();
                Assert.IsNull(Registry.CurrentUser.OpenSubKey(CHROME_KEY));
                // UnRegister deletes both the registry key and the manifest file it pointed to.
                Assert.IsFalse(File.Exists(manifestPath));
            }
        }

        [Test]
        public void Framing_LengthPrefixedUtf8_EndAndTruncation()
        {
            var stream = new MemoryStream();
            // This message is 21 characters, but é encodes to two UTF-8 bytes, so its prefix is
            // 22.
            BasicHost.WriteMessage(stream, "{\"id\":\"1\",\"text\":\"é\"}");
            BasicHost.WriteMessage(stream, "{}");
            var bytes = stream.ToArray();
            // Four bytes of little-endian length, then the UTF-8 body ("é" takes two bytes).
            Assert.AreEqual(new byte[] { 22, 0, 0, 0 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });

            stream.Position = 0;
            Assert.AreEqual("{\"id\":\"1\",\"text\":\"é\"}", BasicHost.ReadMessage(stream));
            Assert.AreEqual("{}", BasicHost.ReadMessage(stream));
            // When the stream ends exactly at a message boundary, ReadMessage returns null rather
            // than throwing.
            Assert.IsNull(BasicHost.ReadMessage(stream));

            // The prefix announces 10 bytes but only one follows, so the read fails with
            // EndOfStreamException.
            var truncated = new MemoryStream(new byte[] { 10, 0, 0, 0, (byte)'{' });
            Assert.Throws<EndOfStreamException>(() => BasicHost.ReadMessage(truncated));
        }
    }
}
