using System;
using System.Collections.Generic;
using System.Reflection;

namespace SolleNix.Utils.Common
{
    /// <summary>
    /// Reflection helpers used by the mappers of Sollenix.Commons.
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// Returns the public instance properties of a type, inherited ones included.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPublicProperties(this Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>
        /// Copies the values of the readable public properties of <paramref name="source"/> to the writable
        /// public properties of <paramref name="target"/> that have the same name and an assignable type.
        /// </summary>
        public static void CopyProperties(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }

            foreach (PropertyInfo sourceProperty in source.GetType().GetPublicProperties())
            {
                PropertyInfo targetProperty = target.GetType().GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.Instance);
                if (!sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length > 0 ||
                    targetProperty == null || !targetProperty.CanWrite || targetProperty.GetIndexParameters().Length > 0 ||
                    !targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    continue;
                }

                targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// The value of a private instance field of <paramref name="instance"/>, searched up its type's
        /// bases; the default of <typeparamref name="T"/> when no such field of that type stands.
        /// </summary>
        public static T GetPrivateField<T>(object instance, string fieldName)
        {
            for (Type type = instance?.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(instance) is T value ? value : default(T);
                }
            }

            return default(T);
        }
    }
}
