/*
 * Serializes values to JSON text with Newtonsoft defaults and reads them back as the type the
 * caller names.
 */
namespace SolleNix.Utils.Serializers
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Stores values as JSON text.
    /// </summary>
    public class JsonSerializerExt : ISerializer<string>
    {
        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public object Deserialize(string data, Type type)
        {
            return JsonConvert.DeserializeObject(data, type);
        }
    }
}
