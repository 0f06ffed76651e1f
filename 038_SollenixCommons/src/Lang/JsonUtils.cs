using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Json utils class.
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Serializers cache.
        /// </summary>
        private static readonly Dictionary<Type, DataContractJsonSerializer> SERIALIZERS =
            new Dictionary<Type, DataContractJsonSerializer>();

        /// <summary>
        /// Syncronization object for get the unique access to the shared resources.
        /// </summary>
        private static readonly object SYNC_ROOT = new object();

        /// <summary>
        /// Deserialize json stream.
        /// </summary>
        /// <param name="stream"> Json stream. </param>
        /// <typeparam name="T"> The type of result object. </typeparam>
        /// <returns> The C# object. </returns>
        public static T Deserialize<T>(Stream stream) where T : class
        {
            // With `as`, a result of another type yields null instead of throwing. The stream is
            // not closed here.
            DataContractJsonSerializer serializer = GetSerializer(typeof(T));
            return serializer.ReadObject(stream) as T;
        }

        /// <summary>
        /// Serialize the C# object.
        /// </summary>
        /// <param name="value"> C# object. </param>
        /// <returns> Serialized value. </returns>
        public static string Serialize<T>(object value)
        {
            // The serializer is chosen by T, not by the runtime type of value.
            return Serialize(typeof (T), value);
        }

        /// <summary>
        /// Serialize the C# object.
        /// </summary>
        /// <param name="value"> C# object. </param>
        /// <returns> Serialized value. </returns>
        public static string Serialize(Type type, object value)
        {
            DataContractJsonSerializer serializer = GetSerializer(type);
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);

                byte[] serializedValue = stream.ToArray();
                // WriteObject writes UTF-8 by default, so decoding as UTF-8 gives back the text.
                return Encoding.UTF8.GetString(serializedValue);
            }
        }

        /// <summary>
        /// Search and return the serializer for the comminucation object type.
        /// </summary>
        /// <param name="type"> Communication object type. </param>
        /// <returns> The serializer. </returns>
        private static DataContractJsonSerializer GetSerializer(Type type)
        {
            // One serializer per type is created once and reused by every caller, and the cache
            // never shrinks. The lock covers only lookup and creation; ReadObject and WriteObject
            // run outside it.
            lock (SYNC_ROOT)
            {
                if (SERIALIZERS.ContainsKey(type) == false)
                {
                    var serializer = new DataContractJsonSerializer(type);
                    SERIALIZERS.Add(type, serializer);
                }

                return SERIALIZERS[type];
            }
        }
    }
}
