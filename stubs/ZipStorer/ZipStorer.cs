// Stand-in for the single-file ZipStorer library (not served by a registry): the members that
// 015's ZipUtils calls, handing the work on to System.IO.Compression.
namespace SolleNix.Utils.Base.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;

    public sealed class ZipStorer : IDisposable
    {
        private readonly ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        public enum Compression : ushort
        {
            Store = 0,
            Deflate = 8
        }

        /// <summary>Creates (or overwrites) an archive at the path.</summary>
        public static ZipStorer Create(string filename, string comment)
        {
            return new ZipStorer(new ZipArchive(new FileStream(filename, FileMode.Create, FileAccess.ReadWrite), ZipArchiveMode.Create));
        }

        public static ZipStorer Open(string filename, FileAccess access)
        {
            var mode = access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update;
            var stream = new FileStream(filename, FileMode.Open, access == FileAccess.Read ? FileAccess.Read : FileAccess.ReadWrite);
            return new ZipStorer(new ZipArchive(stream, mode));
        }

        public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            var level = method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal;
            var entry = archive.CreateEntry(filenameInZip.Replace('\\', '/'), level);
            entry.LastWriteTime = File.GetLastWriteTime(pathname);
            using (var source = File.OpenRead(pathname))
            using (var target = entry.Open())
            {
                source.CopyTo(target);
            }
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            return archive.Entries.Select(e => new ZipFileEntry(e)).ToList();
        }

        public bool ExtractFile(ZipFileEntry zfe, string filename)
        {
            string directory = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (zfe.FilenameInZip.EndsWith("/"))
            {
                return true;
            }

            using (var source = zfe.Entry.Open())
            using (var target = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                source.CopyTo(target);
            }

            return true;
        }

        public void Dispose()
        {
            archive.Dispose();
        }

        public sealed class ZipFileEntry
        {
            internal ZipFileEntry(ZipArchiveEntry entry)
            {
                Entry = entry;
            }

            internal ZipArchiveEntry Entry { get; }

            public string FilenameInZip => Entry.FullName;

            public long FileSize => Entry.Length;

            public DateTime ModifyTime => Entry.LastWriteTime.DateTime;
        }
    }
}
