/*
 * Keeps one property's RegistryValueAttribute settings next to its PropertyInfo, for
 * RegistryMapper to read and write.
 */
using System;
using System.Reflection;

namespace Sollenix.Commons.RegistryMapping
{
	public class PropertyMapping
    {
        private const string DEFAULT_MULTIVALUE_DELIMITER = "#";

		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" )]
        public PropertyMapping(RegistryValueAttribute registryValueAttribute, PropertyInfo propertyInfo)
        {
            Property = propertyInfo;
            RegistryValueName = registryValueAttribute.Value;
            // Only a null delimiter falls back to "#", so a list attribute without one is split on
            // "#". An empty string is kept as given.
            MultiValueDelimiter = registryValueAttribute.MultiValueDelimiter ?? DEFAULT_MULTIVALUE_DELIMITER;
            DefaultValue = registryValueAttribute.DefaultValue;
        }

        public PropertyInfo Property { get; private set; }

        public object DefaultValue { get; private set; }

        public String RegistryValueName { get; private set; }

        public String MultiValueDelimiter { get; private set; }
    }
}
