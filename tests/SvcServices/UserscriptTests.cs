/*
 * Tests userscript parsing and state through UserScriptStateService and UserscriptParserService
 * over the core's UserscriptParser. Downloads are served from the in-memory Downloads map rather
 * than fetched. SetUp builds a fresh map and parser for each test and registers the library named
 * by the script's @require; tests add or clear map entries to control what can be downloaded. The
 * tests cover installing from a link, the errors for bad input or a missing require, and saving a
 * script and checking it for updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NUnit.Framework;
using Sollenix.Core.Api.Userscripts;
using Sollenix.Core.Userscripts;
using Sollenix.Service.Userscripts;

namespace Sollenix.Tests.SvcServices
{
    /// <summary>
    /// Userscripts as the locator wires them: UserScriptStateService over UserscriptParserService over the core's
    /// UserscriptParser, whose USCR_* calls go to the native stand-in; downloads come through the download callback.
    /// </summary>
    [TestFixture]
    public class UserscriptTests
    {
        private const string Url = "https://scripts.example/hello.user.js";

        private const string Source = "// ==UserScript==\n// @name Hello\n// @version 1.2\n" +
                                      "// @match *://*.example.org/*\n// @require https://scripts.example/lib.js\n" +
                                      "// ==/UserScript==\nconsole.log('hello');\n";

        private sealed class Downloads : IUserscriptParserDownloadCallback
        {
            public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

            /// <summary>
            /// Returns null for any url that is not in the map; the parse-error test relies on this
            /// for the cleared require.
            /// </summary>
            public byte[] OnDownloadUrl(string url)
            {
                return Files.TryGetValue(url, out var text) ? Encoding.UTF8.GetBytes(text) : null;
            }
        }

        private Downloads downloads;
        private UserscriptParserService parser;

        [SetUp]
        public void SetUp()
        {
            downloads = new Downloads();
            downloads.Files["https://scripts.example/lib.js"] = "var lib = 1;";
            parser = new UserscriptParserService(new Sollenix.Core.Userscripts.UserscriptParser(downloads));
        }

        [Test]
        public void InstallLinkIsDownloadedAndParsedWithItsRequires()
        {
            downloads.Files[Url] = Source;
            // The state service is given no other dependencies; only the parser is used here.
            var state = new UserScriptStateService(null, null, parser);

            // The install link carries the escaped script url as its location. true asks for the
            // script's resources, here the @require, to be downloaded too.
            var meta = state.GetUserscriptMeta("sollenix:userscript?location=" + Uri.EscapeDataString(Url), null, true);

            Assert.AreEqual("Hello", meta.Name);
            Assert.AreEqual("1.2", meta.Version);
            Assert.AreEqual(Source, meta.Content);
            CollectionAssert.AreEqual(new[] { "*://*.example.org/*" }, meta.Match);
            Assert.AreEqual(Url, meta.DownloadUrl, "no @downloadURL: the link's location stands");
            Assert.AreEqual("var lib = 1;", meta.Require.Single().RequiresContent);
        }

        [Test]
        public void ParserErrorsAreRaised()
        {
            var state = new UserScriptStateService(null, null, parser);
            // Content with no ==UserScript== block fails to parse.
            Assert.Throws<InvalidOperationException>(() => state.GetUserscriptMeta(Url, "console.log('no meta block');", false));
            // A require that cannot be downloaded fails the parse when resources are asked for.
            downloads.Files.Clear();
            Assert.Throws<InvalidOperationException>(() => parser.ParseUserscriptMeta(Url, Source, true));
            // With neither a url nor content there is nothing to parse.
            Assert.Throws<InvalidOperationException>(() => state.GetUserscriptMeta(null, null, false));
        }

        [Test]
        public void SavedScriptAndUpdateCheck()
        {
            // A @downloadURL line is inserted ahead of @name. false parses without downloading the
            // require.
            var meta = parser.ParseUserscriptMeta(Url, Source.Replace("// @name", "// @downloadURL " + Url + "\n// @name"), false);
            var directory = Path.Combine(Path.GetTempPath(), "uscr-" + Path.GetRandomFileName());
            parser.SaveUserscript(directory, meta, Source);
            // The script is saved as hello.user.js, with its metadata in hello.user.js.meta, which
            // UserscriptMeta parses back.
            Assert.AreEqual(Source, File.ReadAllText(Path.Combine(directory, "hello.user.js")));
            Assert.AreEqual("Hello", new UserscriptMeta(File.ReadAllText(Path.Combine(directory, "hello.user.js.meta"))).Name);
            Directory.Delete(directory, true);

            downloads.Files[Url] = Source.Replace("1.2", "1.10");
            // Versions compare by number, not as text: 1.10 is newer than 1.2 even though it sorts
            // earlier as a string, and an equal version is not an update.
            Assert.IsTrue(parser.IsUpdateAvailable("1.2", Url));
            Assert.IsFalse(parser.IsUpdateAvailable("1.10", Url));
        }
    }
}
