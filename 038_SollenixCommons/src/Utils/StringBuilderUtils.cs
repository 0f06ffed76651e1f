using System.Reflection;
using System.Text;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// Text helpers for the settings models' ToString: one "Name: value" pair per public property.
    /// </summary>
    public static class StringBuilderUtils
    {
        /// <summary>
        /// Two empty lines, set before a section of the support info.
        /// </summary>
        public static void AddTwoWhiteSpace(StringBuilder sb)
        {
            sb.AppendLine();
            sb.AppendLine();
        }

        /// <summary>
        /// Appends "Name: value; " for each given property of <paramref name="obj"/>; indexers are skipped.
        /// </summary>
        public static void AddPropertiesInfo(this StringBuilder sb, PropertyInfo[] properties, object obj)
        {
            foreach (PropertyInfo property in properties)
            {
                if (property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                sb.AppendFormat("{0}: {1}; ", property.Name, property.GetValue(obj, null));
            }
        }
    }
}
