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
    }
}
