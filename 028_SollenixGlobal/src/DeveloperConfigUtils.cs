using System;
using System.Collections.Generic;
using SolleNix.Utils.Dev;

namespace Sollenix.Global
{
    /// <summary>
    /// Static facade over one shared implementation instance, so every caller reads the same
    /// developer configuration.
    /// </summary>
    public abstract class DeveloperConfigUtils
    {
        #region Constants
        public const string DEV_CONFIG_CHROME_EXTENSION_ID_PROPERTY_NAME = "chrome_extension_id";
        public const string DEV_CONFIG_MSEDGE_EXTENSION_ID_PROPERTY_NAME = "msedge_extension_id";
        public const string DEV_CONFIG_FIREFOX_EXTENSION_ID_PROPERTY_NAME = "firefox_extension_id";
        public const string EXPERIMENT_TYPE = "experiment_type";
        public const string ENABLE_DEV_WINDOWS = "enable_dev_windows";
        /// <summary>
        /// Property names below are the keys looked up in the developer config; renaming one breaks
        /// lookups in configs already written.
        /// </summary>
        public const string USE_TEST_BACKEND = "use_test_backend";
        // test update url for downloading installer
        // copy this to dev config to enable
        public const string DEV_UPDATE_INFO = "dev_update_info";
        #endregion


        #region Fields
        /// <summary>
        /// Created once when the class is first used; all lookups go through this single instance.
        /// </summary>
        private static readonly BaseDeveloperConfigUtils implementation = new DeveloperConfigUtilsImplementation();
        #endregion

        #region Methods
        /// <summary>
        ///     Gets the configuration property value.
        /// </summary>
        /// <typeparam name="TProperty">Type of value</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>Value of the property, or a default value if property is not found.</returns>
        public static TProperty GetConfigPropertyValue<TProperty>(string propertyName, TProperty defaultValue)
        {
            // The default is returned when the property is not present in the config.
            return implementation.GetConfigPropertyValue(propertyName, defaultValue);
        }

        /// <summary>
        ///     Gets the items of the config property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>Returns list of items.</returns>
        public static List<TProperty> GetConfigPropertyValue<TProperty>(string propertyName, List<TProperty> defaultValue)
        {
            // List overload, chosen by the compiler when the default is a List, so list-valued
            // properties get their own lookup.
            return implementation.GetConfigPropertyValue(propertyName, defaultValue);
        }
        #endregion
    }
}
