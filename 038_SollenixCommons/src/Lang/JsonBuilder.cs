using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Class for converting to Json simple objects.
    /// </summary>
    public class JsonBuilder
    {
        /// <summary>
        /// List for the properties values.
        /// </summary>
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        /// <summary>
        /// Add the value.
        /// </summary>
        /// <param name="propertyName"> Json object property name. </param>
        /// <param name="value"> Value. </param>
        public JsonBuilder Append(string propertyName, object value)
        {
            // Returns this for chaining. A duplicate property name makes Dictionary.Add throw
            // ArgumentException.
            m_Properties.Add(propertyName, value);
            return this;
        }

        /// <summary>
        /// Build JSON string.
        /// </summary>
        /// <returns> Json string. </returns>
        public string Build()
        {
            StringBuilder jsonString = new StringBuilder();
            jsonString.Append("{");

            // Keys are written without escaping, so they must not contain quotes, backslashes or
            // control characters.
            foreach (KeyValuePair<string, object> kvp in m_Properties)
            {
                jsonString.Append(" \"");
                jsonString.Append(kvp.Key);
                jsonString.Append("\": ");
                jsonString.Append(EncodeValue(kvp.Value));
                jsonString.Append(",");
            }

            if (m_Properties.Count > 0)
            {
                // Removes the trailing comma. Append("a", 1).Append("b", true) gives { "a": 1,
                // "b": true }, and an empty builder gives "{ }".
                jsonString.Remove(jsonString.Length - 1, 1);
            }
            jsonString.Append(" }");

            return jsonString.ToString();
        }
        
        /// <summary>
        /// Encode the value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EncodeValue(object value)
        {
            if (value == null)
            {
                return "null";
            }

            if (value is string)
            {
                return EncodeString(value);
            }

            if (value is bool)
            {
                return EncodeBoolean(value);
            }

            if (value is Int32
                 || value is Int64
                 || value is Int16
                 || value is SByte
                 || value is Byte
                 || value is UInt16
                 || value is UInt32
                 || value is UInt64
                 || value is Decimal
                 || value is Double
                 || value is Single)
            {
                return EncodeNumeric(value);
            }

            // Every other type throws, including char, DateTime, enums and nested objects.
            throw new NotSupportedException(value.GetType() + " is not supported by JsonBuilder");
        }

        /// <summary>
        /// Encode the string to the valid JS string format.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EncodeString(object value)
        {
            var builder = new StringBuilder();
            builder.Append('"');

            char c;
            var s = (string)value;
            for (int i = 0; i < s.Length; i++)
            {
                c = s[i];
                switch (c)
                {
                    case '\t':
                        builder.Append("\\t");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '"':
                    case '\\':
                        // Produces \" or \\.
                        builder.Append("\\" + c);
                        break;
                    default:
                        builder.Append("\\u" + ((int)c).ToString("X4"));
                        break;
                }
            }

            builder.Append('"');
            return builder.ToString();
        }

        /// <summary>
        /// Encode the numeric to the valid JS numeric format.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EncodeNumeric(object value)
        {
            // The invariant culture keeps '.' as the decimal separator whatever the current
            // culture is.
            return Convert.ToString(value, CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Encode the Boolean to the valid JS Boolean format.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EncodeBoolean(object value)
        {
            // bool.ToString gives "True" or "False"; lowercasing turns these into JSON literals.
            return value.ToString().ToLower();
        }
    }
}
