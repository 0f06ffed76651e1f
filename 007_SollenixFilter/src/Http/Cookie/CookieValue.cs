namespace Sollenix.Filter.Http.Cookie
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Sollenix.Commons.Utils;

    /// <summary>
    /// Cookie value
    /// </summary>
    public class CookieValue
    {
        private const string EXPIRES_ATTRIBUTE = "Expires";
        private const string MAX_AGE_ATTRIBUTE = "Max-Age";

        /// <summary>
        /// Attribute names are case-insensitive, so "expires" and "Expires" are the same entry.
        /// </summary>
        private readonly Dictionary<string, string> m_CookieAttributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates instance of CookieValue from the string value
        /// </summary>
        /// <param name="header">Header value</param>
        public CookieValue(String header)
        {
            try
            {
                Parse(header);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Cannot parse cookie from {0}", header), ex);
            }
        }

        /// <summary>
        /// Cookie Expires
        /// </summary>
        public string Expires
        {
            get { return GetAttribute(EXPIRES_ATTRIBUTE); }
            set { SetAttribute(EXPIRES_ATTRIBUTE, value); }
        }

        /// <summary>
        /// Cookie Max-Age
        /// </summary>
        public string MaxAge
        {
            get { return GetAttribute(MAX_AGE_ATTRIBUTE); }
            set { SetAttribute(MAX_AGE_ATTRIBUTE, value); }
        }

        /// <summary>
        /// Number of attributes parsed from the header value
        /// </summary>
        public int Count
        {
            get { return m_CookieAttributes.Count; }
        }

        /// <summary>
        /// Sets or adds attribute to the CookieValue object
        /// </summary>
        /// <param name="attribute">Name of the attribute</param>
        /// <param name="value">Value of the attribute</param>
        public void SetAttribute(string attribute, string value)
        {
            if (m_CookieAttributes.ContainsKey(attribute))
            {
                m_CookieAttributes[attribute] = value;
            }
            else
            {
                m_CookieAttributes.Add(attribute, value);
            }
        }

        /// <summary>
        /// Converts datetime to cookie string representation
        /// </summary>
        /// <param name="value">DateTime value to convert</param>
        /// <returns>Datetime in the cookie string format</returns>
        public static string ConvertDateToCookieTime(DateTime value)
        {
            // The "R" format produces the RFC 1123 GMT date used in cookie Expires values.
            return value.ToUniversalTime().ToString("R");
        }

        /// <summary>
        /// Gets value of the cookie's attribute
        /// </summary>
        /// <param name="atttributeName">Name of the attribute</param>
        /// <returns>Value of the attribute or null</returns>
        public string GetAttribute(string atttributeName)
        {
            if (m_CookieAttributes.ContainsKey(atttributeName))
            {
                string value = m_CookieAttributes[atttributeName];
                if (value == null)
                {
                    // A flag attribute that has no value returns its own name, so a present flag
                    // never reads as null.
                    return atttributeName;
                }

                return value;
            }

            return null;
        }

        /// <summary>
        /// Serializes the value into a valid Set Cookie header string
        /// </summary>
        /// <returns>Set Cookie header string</returns>
        public string Serialize()
        {
            var builder = new StringBuilder();
            int index = 1;

            // Output follows dictionary enumeration order, joined as "a=b; c" with no trailing
            // semicolon.
            foreach (KeyValuePair<string, string> pair in m_CookieAttributes)
            {
                if (index != 1)
                {
                    builder.Append(" ");
                }

                builder.Append(pair.Key);
                if (pair.Value != null)
                {
                    builder.AppendFormat("={0}", pair.Value);
                }

                if (index != m_CookieAttributes.Count)
                {
                    builder.Append(";");
                }

                index++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Parses cookie header value into string
        /// </summary>
        /// <param name="header">Cookie value</param>
        private void Parse(String header)
        {
            if (string.IsNullOrWhiteSpace(header))
            {
                return;
            }

            var parts = header.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var paramPart = part.Trim();
                // Any part that doesn't split into exactly two pieces, including one with an '='
                // in its value, is kept whole as a flag with no value.
                var paramParts = paramPart.Split(new[] { '=' });
                if (paramParts.Length != 2)
                {
                    // A duplicate name raises here, and the constructor wraps that in an
                    // ArgumentException.
                    m_CookieAttributes.Add(paramPart, null);
                    continue;
                }

                var key = paramParts.First();
                var value = paramParts.Last();
                m_CookieAttributes.Add(key, value);
            }
        }
    }
}
