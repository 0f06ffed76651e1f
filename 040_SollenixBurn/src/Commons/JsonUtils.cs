using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sollenix.Burn.Commons
{
    /// <summary>
    /// Set of extension methods for JSON processing.
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Converts JSON to object.
        /// </summary>
        /// <typeparam name="T">Type of target object to deserialize to.</typeparam>
        /// <param name="jsonText">JSON text.</param>
        /// <returns>Object after deserialization</returns>
        public static T Deserialize<T>(this string jsonText) where T : class
        {
            if (string.IsNullOrEmpty(jsonText))
            {
                SollenixBootstrap.Instance.Logger.Message("Text for deserialization is null or empty.");
                return default(T);
            }

            T result;
            using (var input = new MemoryStream(Encoding.UTF8.GetBytes(jsonText)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(T));
                result = (T)jsonSerializer.ReadObject(input);
            }

            return result;
        }
    }
}
