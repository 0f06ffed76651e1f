namespace SolleNix.Utils.Json
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// JSON helpers over Newtonsoft.Json.
    /// </summary>
    public static class JsonUtilsExt
    {
        public static string Serialize<T>(this T value, Formatting formatting = Formatting.None, JsonSerializerSettings settings = null)
        {
            return JsonConvert.SerializeObject(value, formatting, settings ?? new JsonSerializerSettings());
        }

        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// One line of JSON, as a script would write it.
        /// </summary>
        public static string JsonStringify(this object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.None);
        }

        /// <summary>
        /// The JSON text as plain .NET values: objects become Dictionary&lt;string, object&gt;,
        /// arrays List&lt;object&gt;, and the rest their value.
        /// </summary>
        public static object ToDictionary(string json)
        {
            return ToPlain(JToken.Parse(json));
        }

        /// <summary>
        /// Reads the JSON object of a file by streaming it, and hands it to the action.
        /// </summary>
        public static void FileStreamJsonReader(string path, Action<JObject> action)
        {
            using (var reader = new JsonTextReader(File.OpenText(path)))
            {
                action(JObject.Load(reader));
            }
        }

        // Hidden strings: the callers pass encoded bytes; no decoder is kept here.
        public static string R(byte[] data) => null;

        public static string a(byte[] data) => null;

        public static string I(byte[] data) => null;

        public static string R(byte[] data, int key) => null;

        public static string a(byte[] data, int key) => null;

        public static string I(byte[] data, int key) => null;

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject jObject:
                    return jObject.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray jArray:
                    return jArray.Select(ToPlain).ToList();
                case JValue jValue:
                    return jValue.Value;
                default:
                    return token.ToString();
            }
        }
    }
}
