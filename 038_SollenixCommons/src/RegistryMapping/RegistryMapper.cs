/*
 * Converts objects of a mapped class to and from string values under one registry subkey. Get
 * builds a new T and fills each mapped property from its stored value or attribute default,
 * converting the text to string, bool, int or List<string>. Save turns each property back into
 * text and writes it as REG_SZ. The ObjectMapping is built once per T.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Lang;
using SolleNix.Utils.Common;
using StringUtils = SolleNix.Utils.Common.StringUtils;
using Microsoft.Win32;

namespace Sollenix.Commons.RegistryMapping
{
    /// <summary>
    /// Use this class to save and get mapped values from registry
    /// </summary>
    public static class RegistryMapper<T> where T : class, new()
    {
        /// <summary>
        /// Built in the static initializer, so a bad mapping on T shows up as a
        /// TypeInitializationException wrapping the RegistryMappingException on first use of
        /// RegistryMapper&lt;T&gt;.
        /// </summary>
        private static readonly ObjectMapping OBJECT_MAPPING = new ObjectMapping(typeof(T));

        /// <summary>
        /// Retrieves <see cref="T"/> instance filled by values from the registry. Missing values are being filled
        /// with default values specified in corresponding registry attributes.
        /// </summary>
        public static T Get()
        {
            var result = new T();
            foreach (var propertyMapping in OBJECT_MAPPING.PropertyMappings)
            {
                propertyMapping.Property.SetValue(result, GetValue(propertyMapping), null);
            }
            return result;
        }

        /// <summary>
        /// Saves <see cref="T"/> instance into registry. 
        /// Only registered fields are saved and the way how they wll be saved depends on registered attributes.
        /// </summary>
        public static void Save(T obj)
        {
            foreach (var propertyMapping in OBJECT_MAPPING.PropertyMappings)
            {
                var value = propertyMapping.Property.GetValue(obj, null);
                if (value==null)
                {
                    // A null property is written as an empty string, so a null string reads back
                    // as "" and a null list as an empty list.
                    SaveStringValue(propertyMapping, "");
                }
                else
                if (value is bool)
                {
                    SaveStringValue(propertyMapping, (bool)value ? "1" : "0");
                }
                else
                if (value is int)
                {
                    SaveStringValue(propertyMapping, value.ToString());
                }
                else
                if (value is string)
                {
                    SaveStringValue(propertyMapping, (string)value);
                }
                else
                if (value is List<string>)
                {
                    // The list and the mapping's delimiter go to StringUtils.Join; GetValue later
                    // splits the stored text on that same delimiter.
                    SaveStringValue(propertyMapping, StringUtils.Join(propertyMapping.MultiValueDelimiter, (List<string>) value));
                }
                else
                {
                    // Properties are written in order, so any values before an unsupported one are
                    // already saved when this throws.
                    throw new RegistryMappingException("Wrong property type");
                }
            }
        }

        private static object GetValue(PropertyMapping propertyMapping)
        {
            var strValue = GetStringValue(propertyMapping);

            if (propertyMapping.Property.PropertyType == typeof (string))
            {
                return strValue;
            }
            if (propertyMapping.Property.PropertyType == typeof (bool))
            {
                // Only the exact text "1" reads as true, so a bool default meant to be true must
                // be given as "1". The value true itself becomes "True" and reads as false.
                return strValue == "1";
            }
            if (propertyMapping.Property.PropertyType == typeof (List<string>))
            {
                // Empty pieces are dropped, so "a##b" reads back as a and b.
                return string.IsNullOrEmpty(strValue) ? new List<string>() : new List<string>(strValue.Split(new[] {propertyMapping.MultiValueDelimiter}, StringSplitOptions.RemoveEmptyEntries));
            }
            if (propertyMapping.Property.PropertyType == typeof (int))
            {
                // Text that is not an int, including null or "", reads as 0.
                return NumberUtils.ToInt(strValue);
            }
            throw new RegistryMappingException("Property " + propertyMapping.Property.Name + " type is not supported. For now RegistryMapper works only with: string, bool, int and List<string>");
        }

        private static String GetStringValue(PropertyMapping propertyMapping)
        {
            var mappingKey = OBJECT_MAPPING.MappingKey;
            // When the subkey is missing, every property falls back to its attribute default as
            // text, or to null.
            if (mappingKey == null)
            {
                return propertyMapping.DefaultValue != null ? propertyMapping.DefaultValue.ToString() : null;
            }

            object result = mappingKey.GetValue(propertyMapping.RegistryValueName, propertyMapping.DefaultValue );
            return result != null ? result.ToString() : null;
        }

        /// <summary>
        /// Saves specified string value into specified registry property
        /// </summary>
        private static void SaveStringValue(PropertyMapping propertyMapping, string strValue)
        {
            // This write needs the subkey to exist and be opened writable, that is, with ReadOnly
            // false. MappingKey is re-opened for each value.
            OBJECT_MAPPING.MappingKey.SetValue(propertyMapping.RegistryValueName, strValue, RegistryValueKind.String);
        }
    }
}
