/*
 * XML helpers built on XmlSerializer, keeping one cached serializer per type behind a lock. String
 * and stream input funnels into the TextReader overload. That overload reads through an
 * XmlTextReader whose XmlResolver is null, so external resources are not fetched. Serialize writes
 * to memory, decodes the bytes as UTF-8 and strips characters the regex flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace Sollenix.Commons.Utils
{
    public static class XmlUtils
    {
        private static readonly Regex INVALID_XML_CHARS = new Regex(@"(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|[\x00-\x08\x0B\x0C\x0E-\x1F\x7F-\x9F\uFEFF\uFFFE\uFFFF]");

        private static readonly object SYNC_ROOT = new object();

        private static readonly Dictionary<Type, XmlSerializer> SERIALIZERS = new Dictionary<Type, XmlSerializer>();

        private static string RemoveInvalidXmlChars(string xml)
        {
            // Fast check
            if (string.IsNullOrEmpty(xml))
            {
                // Returned unchanged because Regex.Replace would throw on null.
                return xml;
            }
            return INVALID_XML_CHARS.Replace(xml, "");
        }

        /// <summary>
        /// Deserialize xml to object
        /// </summary>
        public static T Deserialize<T>(string xml) where T : class
        {
            var reader = new StringReader(xml);
            return Deserialize<T>(reader);
        }

        private static T Deserialize<T>(TextReader reader) where T : class
        {
            var serializer = GetSerializer(typeof(T));
            var r = new XmlTextReader(reader);
            r.XmlResolver = null;
            // The cast uses "as", so a result that is not a T comes back as null rather than
            // throwing.
            return serializer.Deserialize(r) as T;
        }

        /// <summary>
        /// Deserialize XML-derived stream to object
        /// </summary>
        /// <returns>Desreialized object</returns>
        private static T Deserialize<T>(Stream stream, Encoding encoding) where T : class
        {
            // With no encoding, StreamReader detects it from a byte-order mark and otherwise reads
            // UTF-8.
            var reader = encoding == null ? new StreamReader(stream) : new StreamReader(stream, encoding);
            return Deserialize<T>(reader);
        }

        /// <summary>
        /// Deserialize XML-derived stream to object
        /// </summary>
        public static T Deserialize<T>(this Stream stream) where T : class
        {
            return Deserialize<T>(stream, null);
        }

        public static object Deserialize(Type type, string xmlValue)
        {
            var serializer = GetSerializer(type);
            // Non-generic path for types known only at runtime; the result is returned as a plain
            // object.
            var reader = new XmlTextReader(new StringReader(xmlValue));
            reader.XmlResolver = null;
            return serializer.Deserialize(reader);
        }

        /// <summary>
        /// Сериализует объект переданного типа в XML-строку
        /// </summary>
        public static string Serialize(Type type, object value)
        {
            var serializer = GetSerializer(type);
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, value);
                // Any U+FEFF byte-order mark that decodes into the text is removed by
                // RemoveInvalidXmlChars along with the other flagged characters.
                var bytes = ms.ToArray();
                
                // Remove non printable XML characters
                return RemoveInvalidXmlChars(Encoding.UTF8.GetString(bytes));
            }
        }

        private static XmlSerializer GetSerializer(Type type)
        {
            lock (SYNC_ROOT)
            {
                // The check, construction and add all run under one lock, so each type gets
                // exactly one serializer even when threads race. The first call for a type blocks
                // other callers while that serializer is built.
                if (!SERIALIZERS.ContainsKey(type))
                {
                    var serializer = new XmlSerializer(type);
                    SERIALIZERS.Add(type, serializer);
                }
                return SERIALIZERS[type];
            }
        }
    }
}
