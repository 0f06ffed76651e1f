namespace Sollenix.Commons.Localization
{
    using SolleNix.Utils.Base.Logging;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Maps platform language codes to Sciter language codes and vice versa
    /// Note that C# is considered a platform - it's the platform that Sollenix for Windows is running on
    /// </summary>
    public static class SciterLanguageCodeMapper
    {
        /// <summary>
        /// Serbian language code in C#/.NET
        /// </summary>
        public const string SERBIAN_PLATFORM_CODE = "sr";

        /// <summary>
        /// Serbian language code in Sciter
        /// </summary>
        public const string SERBIAN_SCITER_CODE = "sr-Latn";

        /// <summary>
        /// Maps platform language codes to Sciter language codes
        /// </summary>
        private static readonly Dictionary<string, string> platformToSciterCode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // Note that "sr" is mapped to "sr-Latn-CS" in Sollenix for Android    
            // Not changing it to "sr-Latn" so that all platforms use the same id.  
            { SERBIAN_PLATFORM_CODE, SERBIAN_SCITER_CODE },
        };

        /// <summary>
        /// Maps Sciter language codes to Sollenix languase codes
        /// </summary>
        private static readonly Dictionary<string, string> sciterToPlatformCode = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // Note that "sr" is mapped to "sr-Latn-CS" in Sollenix for Android    
            // Not changing it to "sr-Latn" so that all platforms use the same id.  
            { SERBIAN_SCITER_CODE, SERBIAN_PLATFORM_CODE },
        };

        /// <summary>
        /// Converts platform language code ("sr") to a list of language codes (joined by comma) that Sciter may select from ("sr-Latn", "sr").
        /// </summary>
        /// <param name="platformLanguageCode">Platform language code</param>
        /// <returns>Sciter language code</returns>
        public static string ToSciterCode(string platformLanguageCode)
        {
            // Null or empty input is passed back unchanged, with no mapping.
            if (string.IsNullOrEmpty(platformLanguageCode))
            {
                Logger.Verbose("Platform language code is empty");
                return platformLanguageCode;
            }

            string sciterCode;
            // Lookups ignore case, so "SR" also maps to "sr-Latn".
            if (!platformToSciterCode.TryGetValue(platformLanguageCode, out sciterCode))
            {
                Logger.Verbose("Platform language code {0} didn't have a corresponding sciter code, returning it unchanged", platformLanguageCode);
                // Codes without a mapping pass through unchanged, so only the listed pairs are
                // ever translated.
                return platformLanguageCode;
            }

            // Only a single code is returned, not a comma-joined list. For example, "sr" gives
            // just "sr-Latn".
            return sciterCode;
        }

        /// <summary>
        /// Converts Sciter language code ("sr-Latn") to a platform language code ("sr")
        /// </summary>
        /// <param name="sciterLanguageCode">Sciter language code</param>
        /// <returns>Platform language code</returns>
        public static string ToPlatformCode(string sciterLanguageCode)
        {
            if (string.IsNullOrEmpty(sciterLanguageCode))
            {
                Logger.Verbose("Sciter language code is empty");
                return sciterLanguageCode;
            }

            string platformCode;
            // This is the exact inverse of the table above. Both tables must be kept in step, or a
            // code will not survive a round trip.
            if (!sciterToPlatformCode.TryGetValue(sciterLanguageCode, out platformCode))
            {
                Logger.Verbose("Sciter language code {0} didn't have a corresponding platform code, returning it unchanged", sciterLanguageCode);
                return sciterLanguageCode;
            }

            return platformCode;
        }
    }
}
