namespace SolleNix.Utils.Windows
{
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// What is known of a process by its executable file: the path, the file name and the
    /// version resource's description.
    /// </summary>
    public class ProcessMeta
    {
        public ProcessMeta(string path)
        {
            Path = path;
            Executable = System.IO.Path.GetFileName(path);
            FileName = System.IO.Path.GetFileNameWithoutExtension(path);
            if (File.Exists(path))
            {
                var info = FileVersionInfo.GetVersionInfo(path);
                Description = info.FileDescription;
                ProductName = info.ProductName;
            }
        }

        public string Path { get; }

        /// <summary>File name with extension, e.g. "chrome.exe".</summary>
        public string Executable { get; }

        /// <summary>File name without extension.</summary>
        public string FileName { get; }

        public string Description { get; }

        public string ProductName { get; }
    }
}
