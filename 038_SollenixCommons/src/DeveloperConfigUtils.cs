/*
 * Gives static access to developer configuration values, looked up by the string property names
 * declared here, through a BaseDeveloperConfigUtils obtained from TinyIoC. Register must run first
 * for one shared instance to be used. It registers InstanceDeveloperConfigUtils as a singleton,
 * and Config then resolves it once, registers it again under BaseDeveloperConfigUtils and caches
 * it. The lookup helpers and the Language and IsFilterUpdateForced properties all read through
 * Config.
 */
namespace Sollenix.Commons
{
    using System.Collections.Generic;
    using SolleNix.Utils.Dev;

    using TinyIoC;

    public static class DeveloperConfigUtils
    {
        public const string DEV_CONFIG_CHROME_EXTENSION_ID_PROPERTY_NAME = "chrome_extension_id";

        public const string DEV_CONFIG_MSEDGE_EXTENSION_ID_PROPERTY_NAME = "msedge_extension_id";

        public const string DEV_CONFIG_FIREFOX_EXTENSION_ID_PROPERTY_NAME = "firefox_extension_id";

        public const string ENABLE_DEV_WINDOWS = "enable_dev_windows";

        public const string USE_TEST_BACKEND = "use_test_backend";

        public const string DEV_CONFIG_APPLICATION_VERSION = "application_version";

        public const string USE_TRACE_LEVEL = "use_trace_level";

        public const string USE_DEVICE_DATETIME_PROVIDER = "use_device_datetime";

        public const string RUN_INSPECTOR = "run_inspector";

        public const string USE_PROTO_SETTINGS_FLOW = "use_proto_settings_flow";

        public const string LANGUAGE = "language";

        public const string FORCE_FILTER_UPDATE = "force_filter_update";

        private static bool isRegistered;

        private static BaseDeveloperConfigUtils instanceDeveloperConfigUtils;

        public static void Register(TinyIoCContainer container)
        {
            // Config later resolves from TinyIoCContainer.Current, not from the container passed
            // here, and the flag is set only after this registration.
            container.Register<InstanceDeveloperConfigUtils>().UsingConstructor(() => new InstanceDeveloperConfigUtils()).AsSingleton();
            isRegistered = true;
        }

        public static BaseDeveloperConfigUtils Config
        {
            get
            {
                // Before Register has run, each read builds a fresh InstanceDeveloperConfigUtils
                // and nothing is cached.
                if (!isRegistered)
                {
                    return new InstanceDeveloperConfigUtils();
                }

                if (instanceDeveloperConfigUtils != null)
                {
                    return instanceDeveloperConfigUtils;
                }

                TinyIoCContainer current = TinyIoCContainer.Current;

                InstanceDeveloperConfigUtils instance = current.Resolve<InstanceDeveloperConfigUtils>();

                // Registering the resolved object under the base type lets anything that resolves
                // BaseDeveloperConfigUtils get this same instance. The static field then
                // short-circuits every later read.
                current.Register<BaseDeveloperConfigUtils>(instance);
                instanceDeveloperConfigUtils = instance;

                return instanceDeveloperConfigUtils;
            }
        }

        public static TProperty GetConfigPropertyValue<TProperty>(string propertyName, TProperty defaultValue)
        {
            return Config.GetConfigPropertyValue(propertyName, defaultValue);
        }

        public static List<TProperty> GetConfigPropertyValue<TProperty>(string propertyName, List<TProperty> defaultValue)
        {
            return Config.GetConfigPropertyValue<TProperty>(propertyName, defaultValue);
        }

        public static string Language
        {
            get
            {
                // Falls back to an empty string when the configuration gives no language.
                return Config.GetConfigPropertyValue<string>(LANGUAGE, string.Empty);
            }
        }

        public static bool IsFilterUpdateForced
        {
            get
            {
                // Defaults to false, so filter updates are forced only when the configuration sets
                // this flag.
                return Config.GetConfigPropertyValue<bool>(FORCE_FILTER_UPDATE, false);
            }
        }
    }
}
