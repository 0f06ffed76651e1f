using System;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Lang;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class LogCleanupTests
    {
        [Test]
        public void ClearLogsDeletesOnlyFilesOlderThanTheStoreDays()
        {
            string dir = Path.Combine(Path.GetTempPath(), "commons-logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string oldFile = Path.Combine(dir, "old.log");
            string newFile = Path.Combine(dir, "new.log");
            File.WriteAllText(oldFile, "old");
            File.WriteAllText(newFile, "new");
            File.SetLastWriteTime(oldFile, DateTime.Now.AddDays(-10));
            try
            {
                Logger.Location = dir;
                Logger.ClearLogs(7);

                Assert.IsFalse(File.Exists(oldFile));
                Assert.IsTrue(File.Exists(newFile));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
