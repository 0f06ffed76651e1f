using System;
using System.ComponentModel;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Network;

namespace Sollenix.Tests.Commons
{
    [TestFixture]
    public class DownloaderTests
    {
        private string m_Dir;

        [SetUp]
        public void CreateDirectory()
        {
            m_Dir = Path.Combine(Path.GetTempPath(), "commons-download-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Dir);
        }

        [TearDown]
        public void DeleteDirectory()
        {
            Directory.Delete(m_Dir, true);
        }

        [Test]
        public void DownloadCopiesTheResourceUnderTheSpeedLimit()
        {
            string source = Path.Combine(m_Dir, "source.bin");
            string target = Path.Combine(m_Dir, "target.bin");
            var data = new byte[20000];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(source, data);

            AsyncCompletedEventArgs completed = null;
            var downloader = new Downloader { DownloadSpeedLimit = 40000 };
            downloader.DownloadFileCompleted += (s, e) => completed = e;
            DateTime started = DateTime.Now;
            downloader.DownloadFile(target, new Uri(source).AbsoluteUri);

            Assert.IsNotNull(completed);
            Assert.IsNull(completed.Error);
            Assert.IsFalse(completed.Cancelled);
            CollectionAssert.AreEqual(data, File.ReadAllBytes(target));
            Assert.GreaterOrEqual((DateTime.Now - started).TotalMilliseconds, 300);
        }

        [Test]
        public void DownloadedFileMustMatchTheContentMd5()
        {
            string file = Path.Combine(m_Dir, "file.txt");
            File.WriteAllText(file, "content");
            string md5;
            using (var hash = System.Security.Cryptography.MD5.Create())
            {
                md5 = Convert.ToBase64String(hash.ComputeHash(File.ReadAllBytes(file)));
            }

            Downloader.CheckDownloadedFile(file, md5);
            Downloader.CheckDownloadedFile(file, null);
            Assert.Throws<ChecksumException>(() => Downloader.CheckDownloadedFile(file, "AAAAAAAAAAAAAAAAAAAAAA=="));
        }
    }
}
