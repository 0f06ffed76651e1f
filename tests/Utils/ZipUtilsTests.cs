/*
 * Tests ZipUtils.Zip and UnZip on files in a random temporary folder that SetUp creates and
 * TearDown deletes with all its contents. The cases cover a folder with a subfolder, extracting
 * one named entry, an entry whose path climbs out of the target, and the false results for a
 * missing archive or a destination folder that doesn't exist.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using NUnit.Framework;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Tests.Utils
{
    [TestFixture]
    public class ZipUtilsTests
    {
        private string root;

        [SetUp]
        public void SetUp()
        {
            root = Path.Combine(Path.GetTempPath(), "zip-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(root);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(root, true);
        }

        [Test]
        public void FolderZipsAndUnzipsWithItsSubfolders()
        {
            var logs = Path.Combine(root, "logs");
            Directory.CreateDirectory(Path.Combine(logs, "service"));
            File.WriteAllText(Path.Combine(logs, "a.log"), "first");
            File.WriteAllText(Path.Combine(logs, "service", "b.log"), "second");
            var zip = Path.Combine(root, "logs.zip");

            // Entries are expected to be stored relative to the zipped folder, so a.log lands
            // directly in the target, not under a logs subfolder.
            Assert.IsTrue(ZipUtils.Zip(new List<string> { logs }, zip));
            var target = Path.Combine(root, "out");
            Assert.IsTrue(ZipUtils.UnZip(zip, target));

            Assert.AreEqual("first", File.ReadAllText(Path.Combine(target, "a.log")));
            Assert.AreEqual("second", File.ReadAllText(Path.Combine(target, "service", "b.log")));
        }

        [Test]
        public void OnlyTheNamedEntryIsExtracted()
        {
            var one = Path.Combine(root, "one.txt");
            var two = Path.Combine(root, "two.txt");
            File.WriteAllText(one, "1");
            File.WriteAllText(two, "2");
            var zip = Path.Combine(root, "both.zip");
            Assert.IsTrue(ZipUtils.Zip(new List<string> { one, two }, zip));

            var target = Path.Combine(root, "out");
            Assert.IsTrue(ZipUtils.UnZip(zip, target, "two.txt"));
            Assert.IsFalse(File.Exists(Path.Combine(target, "one.txt")));
            Assert.AreEqual("2", File.ReadAllText(Path.Combine(target, "two.txt")));
        }

        [Test]
        public void EntryLeavingTheTargetFolderIsSkipped()
        {
            var zip = Path.Combine(root, "evil.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // ZipFile builds the archive directly because the entry name "../escaped.txt"
                // would resolve to root, one level above out.
                using (var writer = new StreamWriter(archive.CreateEntry("../escaped.txt").Open()))
                {
                    writer.Write("x");
                }

                using (var writer = new StreamWriter(archive.CreateEntry("inside.txt").Open()))
                {
                    writer.Write("y");
                }
            }

            var target = Path.Combine(root, "out");
            // UnZip still reports success: the escaping entry is skipped while the other one is
            // extracted.
            Assert.IsTrue(ZipUtils.UnZip(zip, target));
            Assert.IsFalse(File.Exists(Path.Combine(root, "escaped.txt")));
            Assert.IsTrue(File.Exists(Path.Combine(target, "inside.txt")));
        }

        [Test]
        public void MissingArchiveAndMissingSourceFail()
        {
            Assert.IsFalse(ZipUtils.UnZip(Path.Combine(root, "none.zip"), Path.Combine(root, "out")));
            // The archive's folder doesn't exist, so Zip can't create the file and is expected to
            // return false rather than throw.
            Assert.IsFalse(ZipUtils.Zip(new List<string> { root }, Path.Combine(root, "no-such-dir", "x.zip")));
        }
    }
}
