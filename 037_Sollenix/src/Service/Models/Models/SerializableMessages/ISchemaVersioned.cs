/*
 * Exposes an unsigned schema version that Json.NET leaves out of serialized output.
 */
namespace Sollenix.Service.Models.Models.SerializableMessages
{
    using Newtonsoft.Json;

    public interface ISchemaVersioned
    {
        [JsonIgnore]
        uint SchemaVersion { get; }
    }
}
