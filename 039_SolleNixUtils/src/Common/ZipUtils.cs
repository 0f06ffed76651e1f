namespace SolleNix.Utils.Common
{
    /// <summary>
    /// The archive helper under the namespace the tools programs import; see SolleNix.Utils.Base.Utils.ZipUtils.
    /// </summary>
    public static class ZipUtils
    {
        public static bool Zip(System.Collections.Generic.List<string> paths, string zipPath)
        {
            return Base.Utils.ZipUtils.Zip(paths, zipPath);
        }

        public static bool UnZip(string zipPath, string toPath, string entryFilename = null)
        {
            return Base.Utils.ZipUtils.UnZip(zipPath, toPath, entryFilename);
        }
    }
}
