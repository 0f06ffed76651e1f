namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// Hashes as the identity and licence code names them, over SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public static class EncodingUtils
    {
        /// <summary>
        /// Lowercase hex MD5 of the text's UTF-8 bytes.
        /// </summary>
        public static string GetMd5Hash(string input) => SolleNix.Utils.Common.StringUtils.GetMd5Hash(input);
    }
}
