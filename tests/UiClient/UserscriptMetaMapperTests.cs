/*
 * Checks that UserscriptMetaMapper turns userscript metadata into the extension entry the screen
 * shows: IsStyle selects Userstyle, otherwise Userscript, the Name becomes the Uid, the homepage
 * URL carries over, and the style entry comes out enabled.
 */
using NUnit.Framework;
using Sollenix.Global.Model.Userscripts;
using Sollenix.UI.SciterMapping.Mapping;
using ExtensionType = SolleNix.Sciter.Types.ExtensionType;

namespace Sollenix.Tests.UiClient
{
    /// <summary>
    /// 017's UserscriptMetaMapper: a userscript's metadata as the extension entry the screen shows.
    /// </summary>
    [TestFixture]
    public class UserscriptMetaMapperTests
    {
        [Test]
        public void StyleAndScriptMapToTheirExtensionTypesUnderTheNameAsUid()
        {
            var mapper = new UserscriptMetaMapper();

            var style = mapper.Map(new UserscriptMeta { Name = "Dark", IsStyle = true, HomepageUrl = "https://example.org" });
            // Without IsStyle the same mapper yields a Userscript entry.
            var script = mapper.Map(new UserscriptMeta { Name = "Tool" });

            Assert.AreEqual(ExtensionType.Userstyle, style.ExtensionType);
            Assert.AreEqual("Dark", style.Uid);
            Assert.AreEqual("https://example.org", style.Homepage);
            Assert.IsTrue(style.Enabled);
            Assert.AreEqual(ExtensionType.Userscript, script.ExtensionType);
        }
    }
}
