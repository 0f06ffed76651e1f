/*
 * Deserializes and serializes objects with XmlSerializer, caching one serializer per type in a
 * static dictionary guarded by a lock. String input is encoded to bytes, loaded into an
 * XmlDocument with no resolver, and fed to the serializer through an XmlNodeReader. Stream input
 * skips the encoding step. Serialize writes into a StringWriterWithEncoding and returns its text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace SolleNix.Utils.Common
{
    public abstract class XmlUtils
    {
        private static readonly Regex _encodingRegex = new Regex("encoding=\"(.+?)\"");
        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();
        private static readonly object locker = new object();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEncoding(string xml)
        {
            // Ignores its argument and always returns "utf-8", so every string given to
            // Deserialize<T> is encoded as UTF-8 before loading.
            return "utf-8";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Deserialize<T>(string xml) where T : class
        {
            // Null input returns null without parsing.
            if (xml == null)
                return default(T);

            var encoding = GetEncoding(xml);
            using (var stream = new MemoryStream(System.Text.Encoding.GetEncoding(encoding).GetBytes(xml)))
            {
                return Deserialize<T>(stream);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T DeserializeDocument<T>(XmlDocument xmlDocument) where T : class
        {
            using (var xmlReader = new XmlNodeReader(xmlDocument))
            {
                return DeserializeWithSerializer<T>(GetSerializer(typeof(T)), xmlReader);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T DeserializeWithSerializer<T>(XmlSerializer serializer, XmlReader xmlReader) where T : class
        {
            // The as cast returns null instead of throwing when the result is not a T.
            return serializer.Deserialize(xmlReader) as T;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Deserialize<T>(Stream stream) where T : class
        {
            // A null XmlResolver keeps loading from fetching external DTDs or entities.
            var xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.Load(stream);
            return DeserializeDocument<T>(xmlDocument);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Deserialize(Type type, string xmlValue)
        {
            var xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.LoadXml(xmlValue);

            using (var xmlReader = new XmlNodeReader(xmlDocument))
            {
                return GetSerializer(type).Deserialize(xmlReader);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Serialize(Type type, object value)
        {
            using (var stringWriter = new StringWriterWithEncoding())
            {
                GetSerializer(type).Serialize(stringWriter, value);
                return stringWriter.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XmlSerializer GetSerializer(Type type)
        {
            // Building an XmlSerializer is costly, so each Type gets one, created on first use.
            // The lock serializes access to the shared dictionary, which is never pruned.
            lock (locker)
            {
                XmlSerializer serializer;

                if (!serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers[type] = serializer;
                }

                return serializer;

            }
        }
    }
}
