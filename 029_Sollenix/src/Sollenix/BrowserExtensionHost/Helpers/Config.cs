/*
 * Holds the native host configuration read from a JSON file into a single static Instance. Rules,
 * Init, ApplicationState and FilteringState are filled from the keys named in their JsonProperty
 * attributes. Instance is null until Parse reaches deserialization.
 */
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Json;
using Sollenix.BrowserExtensionHost.AssistantApi;
using Sollenix.BrowserExtensionHost.Shared;
using Sollenix.Commons.BrowserExtensionHost;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace Sollenix.BrowserExtensionHost.Helpers
{
    /// <summary>
    /// Native host config
    /// </summary>
    public class Config
    {
        [JsonProperty("Rules")]
        public List<string> Rules { get; private set; }

        [JsonProperty("Init")]
        public InitDto Init { get; private set; }

        /// <summary>
        /// Data for page or for popup view (bridge for background page)
        /// </summary>
        [JsonProperty("ApplicationState")]
        public ApplicationStateDto ApplicationState { get; private set; }

        /// <summary>
        /// Data for filtering
        /// </summary>
        [JsonProperty("FilteringState")]
        public FilteringStateDto FilteringState { get; private set; }

        /// <summary>
        /// Replaced only by a Parse that reaches deserialization; a missing or empty file leaves
        /// the previous value in place.
        /// </summary>
        public static Config Instance { get; private set; }

        public static void Parse(string fileName)
        {
            Logger.Info(BrowserExtensionHostConstants.PARSING_CONFIG, fileName);

            if (!File.Exists(fileName))
            {
                Logger.Warn(BrowserExtensionHostConstants.CONFIG_FILE_NOT_EXISTS, fileName);
                return;
            }

            // Read and deserialize failures are not caught here and reach the caller.
            // Whitespace-only text is not treated as empty and goes on to deserialization.
            var text = File.ReadAllText(fileName);

            if (string.IsNullOrEmpty(text))
            {
                Logger.Warn(BrowserExtensionHostConstants.CONFIG_IS_EMPTY, fileName);
                return;
            }

            Instance = JsonUtilsExt.Deserialize<Config>(text);

            Logger.Info(BrowserExtensionHostConstants.CONFIG_PARSED);
            // Inserts a line break before each occurrence of the Init and ApplicationState
            // markers, so the logged JSON is split into readable lines.
            Logger.Info(text.Replace(Constants.INIT, "\n" + Constants.INIT)
                .Replace(Constants.APPLICATION_STATE, "\n" + Constants.APPLICATION_STATE));
            Logger.Info(BrowserExtensionHostConstants.ACTION_CONFIG);
            Logger.Info(BrowserExtensionHostConstants.CONFIG_PARSE_COMPLETED);
        }
    }
}
