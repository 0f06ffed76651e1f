using Newtonsoft.Json;
using System.Text;

namespace Sollenix.Core.Helpers
{
    /// <summary>
    /// Plain holder of the version strings of the bundled scripts; any property may be null,
    /// nothing here checks it.
    /// </summary>
    public class CoreVersions
    {
        /// <summary>
        /// Core version
        /// </summary>
        public string Core { get; set; }

        /// <summary>
        /// Content script version
        /// </summary>
        public string ContentScript { get; set; }

        /// <summary>
        /// Extended CSS version
        /// </summary>
        public string ExtendedCss { get; set; }

        /// <summary>
        /// Stealth script version
        /// </summary>
        public string StealthScript { get; set; }

        /// <summary>
        /// User script wrapper version
        /// </summary>
        public string UserScriptWrapper { get; set; }

        /// <summary>
        /// Scriptlets library version
        /// </summary>
        public string ScriptletsLibrary { get; set; }

        /// <summary>
        /// Ad blocked page version
        /// </summary>
        public string AdBlockedPage { get; set; }

        /// <summary>
        /// Builds a multi-line, human-readable listing, one label per line; a null version prints
        /// as an empty value after its label.
        /// </summary>
        public override string ToString()
        {
            // AppendLine ends every line, including the last, with Environment.NewLine, so the
            // result always ends in a line break.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Versions of core resources:");
            sb.AppendLine("Core: " + Core);
            sb.AppendLine("Content script: " + ContentScript);
            sb.AppendLine("Extended css: " + ExtendedCss);
            sb.AppendLine("Stealth script: " + StealthScript);
            sb.AppendLine("User script wrapper: " + UserScriptWrapper);
            sb.AppendLine("Scriptlets lib: " + ScriptletsLibrary);
            sb.AppendLine("Ad blocked page: " + AdBlockedPage);
            return sb.ToString();
        }
    }
}
