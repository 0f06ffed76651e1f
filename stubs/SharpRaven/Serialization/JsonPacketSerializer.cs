// Small working replacement for SharpRaven's packet serialization (not served).
namespace SharpRaven.Serialization
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using SharpRaven.Data;

    public static class JsonPacketSerializer
    {
        public static string Serialize(JsonPacket packet)
        {
            return JsonConvert.SerializeObject(packet, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>Reads the "id" the server answers with.</summary>
        public static string ReadId(string response)
        {
            if (string.IsNullOrEmpty(response)) return null;
            return (string)JObject.Parse(response)["id"];
        }
    }
}
