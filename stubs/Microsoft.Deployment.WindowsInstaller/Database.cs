// Stand-in for WiX DTF's Database (Windows Installer, not rebuilt): opening a package file and reading its
// summary information. Without msi.dll it reads the summary from a "<package>.summary" text file beside the
// package (lines "Author=...", "Title=..."); a file that is no package throws, as the real class does.
namespace Microsoft.Deployment.WindowsInstaller
{
    using System;
    using System.IO;

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message) { }
    }

    public class Database : IDisposable
    {
        public Database(string filePath)
        {
            var summaryPath = filePath + ".summary";
            if (!File.Exists(filePath) || !File.Exists(summaryPath))
            {
                throw new InstallerException("The file " + filePath + " is not a Windows Installer package.");
            }

            FilePath = filePath;
            SummaryInfo = new SummaryInfo();
            foreach (var line in File.ReadAllLines(summaryPath))
            {
                var index = line.IndexOf('=');
                if (index <= 0) continue;
                var name = line.Substring(0, index);
                var value = line.Substring(index + 1);
                if (name == "Author") SummaryInfo.Author = value;
                if (name == "Title") SummaryInfo.Title = value;
            }
        }

        public string FilePath { get; }

        public SummaryInfo SummaryInfo { get; }

        public void Dispose()
        {
        }
    }

    public class SummaryInfo
    {
        public string Author { get; set; }

        public string Title { get; set; }
    }
}
