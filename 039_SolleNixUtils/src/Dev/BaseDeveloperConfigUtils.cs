namespace SolleNix.Utils.Dev
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json.Linq;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Developer settings: a JSON object of named values in a file of the config folder, read
    /// on first use and again on Update(true). Without the file every value is its default.
    /// </summary>
    public abstract class BaseDeveloperConfigUtils
    {
        public const string CONFIG_FILE_NAME = "developer_config.json";

        private readonly object sync = new object();
        private JObject config;

        public string ConfigFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        public string ConfigPath => Path.Combine(ConfigFolder, CONFIG_FILE_NAME);

        /// <summary>
        /// Reads the file when it was not read yet, or always when forced.
        /// </summary>
        public void Update(bool force = false)
        {
            lock (sync)
            {
                if (config != null && !force)
                {
                    return;
                }

                try
                {
                    config = File.Exists(ConfigPath) ? JObject.Parse(File.ReadAllText(ConfigPath)) : new JObject();
                }
                catch (Exception e)
                {
                    Logger.Warn("Cannot read the developer config {0}: {1}", ConfigPath, e.Message);
                    config = new JObject();
                }
            }
        }

        /// <summary>
        /// The named value converted to the type, or the default when the file has no such value
        /// (a null name, as the hidden-string tables give, names none).
        /// </summary>
        public TProperty GetConfigPropertyValue<TProperty>(string propertyName, TProperty defaultValue = default(TProperty))
        {
            Update();
            JToken token;
            lock (sync)
            {
                token = propertyName == null ? null : config[propertyName];
            }

            return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<TProperty>();
        }

        /// <summary>
        /// A list value, as DeveloperConfigUtils reads one.
        /// </summary>
        public List<TProperty> GetConfigPropertyValue<TProperty>(string propertyName, List<TProperty> defaultValue)
        {
            return GetConfigPropertyValue<List<TProperty>>(propertyName, defaultValue);
        }
    }
}
