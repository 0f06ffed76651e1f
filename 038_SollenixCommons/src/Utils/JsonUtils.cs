namespace Sollenix.Commons.Utils {
    using System;
    using System.Collections.Generic;

    using Json;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Provides methods that allow serialize and deserialize objects to/from strings with json format.
    /// Uses the Newtonsoft.Json library to serialize and deserialize.
    /// </summary>
    public static class JsonUtils
    {
        /// <summary>
        /// Serializes the specified object to the string with json format.
        /// </summary>
        /// <typeparam name="T">The type of serialized object.</typeparam>
        /// <param name="tObject">The object to serialize.</param>
        /// <returns>This method returns the specified object that was serialized to
        /// the string with json format if the serialization was successful or null otherwise.</returns>
        public static string Serialize<T>(T tObject)
        {
            try {
                // Failures are logged and turned into a null result, so callers must check for
                // null instead of catching.
                return JsonConvert.SerializeObject(tObject);
            } catch(Exception ex) {
                Logger.Verbose("Cannot serialize object of type {0}: error {1}", typeof(T), ex);
                return null;
            }
        }

        /// <summary>
        /// Deserializes the specified string object with json format to the object.
        /// </summary>
        /// <typeparam name="T">Type of the deserialized object.</typeparam>
        /// <param name="objectToDeserialize">The string object with json format to deserialize.</param>
        /// <returns>This method returns the object that was deserialized from specified string
        /// with json format if the deserialization was successful or null otherwise.</returns>
        public static T Deserialize<T>(string objectToDeserialize) where T : class
        {
            try {
                // Null or empty text returns null (T is a class) without calling the library.
                if(string.IsNullOrEmpty(objectToDeserialize)) {
                    Logger.Verbose("Cannot deserialize object to the type {0}: deserialize object is empty", typeof(T));
                    return default(T);
                }
                return JsonConvert.DeserializeObject<T>(objectToDeserialize);
            } catch(Exception ex) {
                Logger.Verbose("Cannot deserialize object to the type {0}: error {1}", typeof(T), ex);
                return default(T);
            }
        }

        /// <summary>
        /// Serializes the specified object to the string with json format.
        /// </summary>
        /// <param name="parameterValue">The object to serialize.</param>
        /// <returns>This method returns the specified object that was serialized to
        /// the string with json format or "null" if parameterValue is null.</returns>
        public static string JsonStringify(object parameterValue) {

            // A null input gives the JSON literal "null" text, never a null string.
            if(parameterValue == null) {
                return "null";
            }

            return JsonConvert.SerializeObject(parameterValue);
        }

        /// <summary>
        /// Allows transform json string to Dictionary&lt;string,object&gt; recursively.
        /// </summary>
        /// <param name="jsonString">The json string to deserialize.</param>
        /// <returns>This method returns the dictionary object that was deserialized from specified
        /// json string if the deserialization was successful and jsonString contains an json object or null otherwise.</returns>
        public static Dictionary<string, object> ToDictionary(string jsonString) {
            Dictionary<string, object> params_ = null;

            // Only text that looks like an object is parsed. Arrays and scalars give null, which
            // the recursive call below uses to mean "not an object".
            if(StringUtils.StartsWith(jsonString.TrimStart(), "{") && StringUtils.EndsWith(jsonString.TrimEnd(), "}")) {
                params_ = Deserialize<Dictionary<string, object>>(jsonString);
            }

            if(params_ == null) {
                return null;
            }

            var paramsJson = new Dictionary<string, object>();

            foreach(var cur in params_) {

                if(cur.Value == null) {
                    paramsJson[cur.Key] = null;
                    continue;
                }

                // Nested objects arrive as JObject, whose ToString is JSON text, so re-parsing
                // turns them into dictionaries. A string value that itself looks like an object is
                // also turned into a dictionary here.
                var dict = ToDictionary(cur.Value.ToString());

                if(dict != null) {
                    paramsJson[cur.Key] = dict;
                    continue;
                }

                var jArray = cur.Value as JArray;

                if(jArray != null) {
                    // Arrays become List<object>. Their elements are not passed through
                    // ToDictionary.
                    paramsJson[cur.Key] = jArray.ToObject<List<object>>();
                } else {
                    // Scalars are kept as the library produced them, e.g. long, double, bool or
                    // string.
                    paramsJson[cur.Key] = cur.Value;
                }
            }

            return paramsJson;
        }
    }
}
