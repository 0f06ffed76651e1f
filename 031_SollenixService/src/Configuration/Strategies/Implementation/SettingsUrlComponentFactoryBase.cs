namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    using SolleNix.Utils.Base.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Implements factory base logic for getting app settings url components instance for the specified schema token.
    /// </summary>
    /// <typeparam name="T">App settings url specific component type.</typeparam>
    public abstract class SettingsUrlComponentFactoryBase<T> where T : class
    {
        /// <summary>
        /// Cached dictionary of app settings url specific components implementation.
        /// </summary>
        private readonly Dictionary<string, T> _componentsCache = new Dictionary<string, T>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="components">App settings url specific components implementation.</param>
        /// <param name="schemaVersionSelector">Application settings schema handler selector.</param>
        protected SettingsUrlComponentFactoryBase(IEnumerable<T> components, Func<T, string> schemaVersionSelector)
        {
            foreach (var component in components)
            {
                // A duplicate schema version throws on Add, so each component must report a
                // distinct version.
                _componentsCache.Add(schemaVersionSelector.Invoke(component), component);
            }
        }
        
        /// <summary>
        /// Gets app settings url specific component instance for the specified app settings schema token.
        /// </summary>
        /// <param name="schemaVersion">App settings schema token.</param>
        /// <returns>Search app settings url specific component instance.</returns>
        public T Resolve(string schemaVersion)
        {
            if (_componentsCache.TryGetValue(schemaVersion, out T implementation))
            {
                Logger.Verbose("Found suitable implementation by {0} settings json schema", schemaVersion);
                return implementation;
            }

            Logger.Warn("Cannot find suitable settings json attributes parser by {0} schema, fallback on {1}", schemaVersion, SettingsSchema.V4);
            // The indexer throws KeyNotFoundException when V4 is not registered, so the logging
            // and custom exception below are reached only when V4 is registered with a null value.
            var fallbackResult = _componentsCache[SettingsSchema.V4];

            if (fallbackResult != null)
            {
                return fallbackResult;
            }

            Logger.Warn("Couldn't use {0} as fallback value, because it is not set in {1}", SettingsSchema.V4,
                string.Join(", ", _componentsCache.Select(p => p.Key)));
            
            throw new KeyNotFoundException("Could not find suitable settings json attributes parser for the schema '" + schemaVersion + "'");
        }
    }
}
