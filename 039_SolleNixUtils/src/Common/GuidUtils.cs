namespace SolleNix.Utils.Common
{
    using System;

    public static class GuidUtils
    {
        /// <summary>
        /// A new unique id as 32 hex digits with no hyphens (the uid form the service gives applications, DNS servers and lists).
        /// </summary>
        public static string GetGuidWithoutHyphens() => Guid.NewGuid().ToString("N");
    }
}
