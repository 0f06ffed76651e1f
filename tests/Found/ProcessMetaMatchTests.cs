using System.IO;
using NUnit.Framework;
using SolleNix.Utils.Windows;

namespace Sollenix.Tests.Found
{
    /// <summary>
    /// The service matches a running process to a filtered application by its path; with
    /// ignoreFileNameInPath only the folders count, so a launcher beside the application matches.
    /// </summary>
    [TestFixture]
    public class ProcessMetaMatchTests
    {
        [Test]
        public void PathMatch_IgnoringFileName_ComparesFoldersOnly()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Browser");
            var meta = new ProcessMeta(Path.Combine(folder, "launcher.exe"));
            var application = Path.Combine(folder, "browser.exe");

            Assert.IsTrue(ProcessMetaHelper.IsAppProcessMetaPathMatch(meta, application, true));
            Assert.IsFalse(ProcessMetaHelper.IsAppProcessMetaPathMatch(meta, application, false));
            Assert.IsFalse(ProcessMetaHelper.IsAppProcessMetaPathMatch(meta, Path.Combine(Path.GetTempPath(), "Other", "launcher.exe"), true));
            Assert.IsTrue(ProcessMetaHelper.IsAppProcessMetaPathMatch(meta, string.Empty, true));
        }
    }
}
