namespace Sollenix.Commons.Files
{
    /// <summary>
    /// The archive helper under the namespace the tools program imports; see SolleNix.Utils.Base.Utils.ZipUtils.
    /// </summary>
    public static class ZipUtils
    {
        public static bool UnZip(string zipPath, string toPath, string entryFilename = null)
        {
            return SolleNix.Utils.Base.Utils.ZipUtils.UnZip(zipPath, toPath, entryFilename);
        }
    }
}
