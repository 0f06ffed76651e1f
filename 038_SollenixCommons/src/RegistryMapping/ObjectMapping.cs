/*
 * Reads a class's registry mapping by reflection. The class's RegistryKeyAttribute picks the root
 * hive, subkey path and read-only flag, and each public property carrying a RegistryValueAttribute
 * becomes a PropertyMapping. Everything is resolved in the constructor; MappingKey then opens the
 * subkey on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Sollenix.Commons.RegistryMapping
{
    /// <summary>
    /// Holds mapping usefull information about how class <see cref="T"/> should be mapped with registry
    /// </summary>
    public class ObjectMapping
    {
		/// <summary>
		/// A null type is not checked here; the NullReferenceException it causes is caught below
		/// and rethrown wrapped in RegistryMappingException.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" )]
        public ObjectMapping(Type type)
        {
            try
            {
                var registryKeyAttribute = type.GetCustomAttributes(typeof(RegistryKeyAttribute), false);
                if (registryKeyAttribute.Length == 0)
                {
                    throw new RegistryMappingException("No RegistryKeyAttribute on class " + type.FullName);
                }
                var attr = (RegistryKeyAttribute)registryKeyAttribute[0];
                // Both full and short hive names are accepted. Any other value, null included,
                // falls to default and throws.
                switch (attr.Key)
                {
                    case "HKEY_CURRENT_USER":
                    case "HKCU":
                        Key = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                    case "HKLM":
                        Key = Registry.LocalMachine;
                        break;
                    default:
                        throw new RegistryMappingException( attr.Key + " registry key is not supported" );
                }
                Path = attr.Path;
                ReadOnly = attr.ReadOnly;
                LoadPropertyMappings(type);
            }
            catch (RegistryMappingException)
            {
                // Mapping errors pass through unchanged and any other exception is wrapped, so
                // callers only ever see RegistryMappingException.
                throw;
            }
            catch (Exception ex)
            {
                throw new RegistryMappingException("Unexpected error while creating ObjectMapping", ex);
            }

        }

        private void LoadPropertyMappings(Type type)
        {
            // Only the first RegistryValueAttribute on a property is used; properties without one
            // are left out.
            var propertyMappings = (from propertyInfo in type.GetProperties()
                                    select new { propertyInfo, registryValueAttributes = propertyInfo.GetCustomAttributes(typeof(RegistryValueAttribute), false) } into a
                                    where a.registryValueAttributes != null && a.registryValueAttributes.Length > 0
                                    select new { a, registryValueAttribute = (RegistryValueAttribute)a.registryValueAttributes[0] } into a
                                    select new PropertyMapping(a.registryValueAttribute, a.a.propertyInfo)).ToList();
            PropertyMappings = propertyMappings;
        }

        public RegistryKey MappingKey
        {
            get
            {
                // Each access opens a fresh subkey handle, writable only when ReadOnly is false,
                // and yields null when the path does not exist.
                return Key.OpenSubKey(Path, !ReadOnly);
            }
        }

        public RegistryKey Key { get; private set; }

        public string Path { get; private set; }

        public bool ReadOnly { get; private set; }

        public IEnumerable<PropertyMapping> PropertyMappings { get; private set; }
    }
}
