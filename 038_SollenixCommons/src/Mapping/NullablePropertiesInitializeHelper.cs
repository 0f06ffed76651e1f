using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;

using Sollenix.Commons.Resources;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Initializes all null properties of a certain object with empty values. Pure Protobuf-net does not support proper deserialization of reference types in case if their values are null, that's why such initialization is crucial for DataContracts.
    /// </summary>
    public static class NullablePropertiesInitializeHelper<TType>
    {
        /// <summary>
        /// Properties of type TType and their methods of initialization with empty values
        /// </summary>
        private static readonly Dictionary<PropertyInfo, Action<PropertyInfo, object>> Properties;

        /// <summary>
        /// Creates a helper for properties initialization
        /// </summary>
        static NullablePropertiesInitializeHelper()
        {
            // A failure while scanning properties is logged and rethrown, which makes the type
            // initializer fail for every later use of this TType.
            Properties = new Dictionary<PropertyInfo, Action<PropertyInfo, object>>();

            try
            {
                GetProperties();
            }
            catch (Exception ex)
            {
                Logger.Error(Strings.NULLABLE_PROPERTIES_INITIALIZER_HELPER_OBJECT_INTERNAL_ERRROR, typeof(TType).Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes all properties with empty values if corresponding methods are defined for them
        /// </summary>
        /// <param name="source">Object to initialize properties on</param>
        public static void InitializeProperties(TType source)
        {
            if (source == null) return; //if source is null, return

            // Each initializer checks the current value, so properties that already hold data are
            // left alone.
            foreach (var propertyPair in Properties) propertyPair.Value?.Invoke(propertyPair.Key, source); //call initializer methods with corresponding property as an argument
        }

        /// <summary>
        /// Iterates through public properties and calls initializing method to add them to the initialization list
        /// </summary>
        private static void GetProperties()
        {
            foreach (var property in ReflectionUtils.GetPublicProperties(typeof(TType))) InitializePropertyOfType(property);
        }

        /// <summary>
        /// Initializes certain properties with appropriate initializing methods
        /// </summary>
        /// <param name="property">property to add initialization method for</param>
        private static void InitializePropertyOfType(PropertyInfo property)
        {
            // Read-only properties cannot be set, so they are skipped even when null.
            if (property.SetMethod == null) return; //don't need to process if the property is read only

            if (property.PropertyType == typeof(string)) //null string values are mapped to empty string values
            {
                Properties[property] = InitializeNullStringValues;
                return;
            }

            // Generic collections that do not implement the non-generic ICollection are not
            // registered here and stay null.
            if (!typeof(ICollection).IsAssignableFrom(property.PropertyType)) return; //Not a member of ICollection, so collections initialization is not needed

            Properties[property] = InitializeNullCollectionValue;
        }

        /// <summary>
        /// Initializes collection properties with empty collections instead of nulls
        /// </summary>
        /// <param name="collectionProperty">property with the Array or ICollection type</param>
        /// <param name="instance">concrete object</param>
        private static void InitializeNullCollectionValue(PropertyInfo collectionProperty, object instance)
        {
            if (collectionProperty.GetValue(instance) != null) return; //Not null, don't need to process

            object emptyCollection;

            if (collectionProperty.PropertyType.IsArray) //Specialized processing for arrays
            {
                var arrayElementType = collectionProperty.PropertyType.GetElementType();
                if (arrayElementType == null) throw new InvalidOperationException(Strings.NULLABLE_PROPERTIES_INITIALIZER_HELPER_UNEXPECTED_ARRAY_TYPE);

                emptyCollection = Array.CreateInstance(arrayElementType, 0);
            }
            else
                emptyCollection = Activator.CreateInstance(collectionProperty.PropertyType); //Any other ICollection type

            collectionProperty.SetValue(instance, emptyCollection); //Initialize value
        }

        /// <summary>
        /// Initializes null string properties with empty strings instead of nulls
        /// </summary>
        /// <param name="stringProperty">string property</param>
        /// <param name="instance">concrete object</param>
        private static void InitializeNullStringValues(PropertyInfo stringProperty, object instance)
        {
            if (stringProperty.GetValue(instance) != null) return; //Not null, don't need to process

            stringProperty.SetValue(instance, string.Empty); //Initialize value
        }
    }
}
