/*
 * Checks that the gateway plug-in's configuration round-trips through the XML file it keeps in the
 * plug-in's folder, including attributes edited in that file between save and load. Each test gets
 * a fresh temporary folder from SetUp, which TearDown removes with its contents. It also gets a
 * GatewayPlugin whose only job is to point PluginPath at that folder. The test loads defaults,
 * edits subscriptions, saves, patches the root element, then reads everything back through a
 * second PluginConfig.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.TrafInsp.Plugin;
using TIPlugin;
using System.Xml;

namespace Sollenix.Tests.Gateway
{
    /// <summary>
    /// The plug-in's configuration as the gateway keeps it: one XML element in the plug-in's folder.
    /// </summary>
    [TestFixture]
    public class PluginConfigTests
    {
        private sealed class GatewayPlugin : TIServicePlugin
        {
            public GatewayPlugin(string pluginPath)
            {
                PluginPath = pluginPath;
            }
        }

        private string folder;

        private GatewayPlugin plugin;

        [SetUp]
        public void SetUp()
        {
            // The GUID in the name keeps separate runs from sharing a folder or finding a file
            // left by another run, so the first Load starts with no file.
            folder = Path.Combine(Path.GetTempPath(), "gateway-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            plugin = new GatewayPlugin(folder);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(folder, true);
        }

        [Test]
        public void SavedConfig_LoadsBackWithItsLevelsSubscriptionsAndUpdateTimes()
        {
            var config = new PluginConfig(plugin);
            config.Load();
            var updated = new DateTime(2026, 3, 4, 5, 6, 7);
            config.FilterListSubscriptions[0].Enabled = false;
            config.FilterListSubscriptions[2].Enabled = true;
            config.FilterListSubscriptions[2].Version = "2.0.1";
            config.FilterListSubscriptions[2].TimeUpdated = updated;
            config.Save(true, null);
            // The gateway's console sets the user filter levels in the saved element.
            var path = Path.Combine(folder, config.GetXMLElName() + ".xml");
            var xml = new XmlDocument();
            xml.Load(path);
            xml.DocumentElement.SetAttribute("UserFilterStartLevel", "2");
            xml.DocumentElement.SetAttribute("UserFilterEndLevel", "5");
            xml.Save(path);

            // A second instance makes the values come from the patched file rather than from the
            // first object's memory.
            var loaded = new PluginConfig(plugin);
            loaded.Load();

            Assert.AreEqual(2, loaded.UserFilterStartLevel);
            Assert.AreEqual(5, loaded.UserFilterEndLevel);
            CollectionAssert.AreEqual(new[] { false, false, true, false }, loaded.FilterListSubscriptions.Select(s => s.Enabled));
            Assert.AreEqual("2.0.1", loaded.FilterListSubscriptions[2].Version);
            Assert.AreEqual(updated, loaded.FilterListSubscriptions[2].TimeUpdated);
        }
    }
}
