/*
 * Wraps a collection of schema-versioned items with one schema version for the whole set, for JSON
 * serialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Service.Models.Models.SerializableMessages
{
    public class SchemaVersionedCollection<T>
        where T : ISchemaVersioned
    {
        public ICollection<T> Collection { get; private set; }

        public uint SchemaVersion { get; private set; }

        public SchemaVersionedCollection()
        {
        }

        /// <summary>
        /// Json.NET calls this constructor when deserializing and matches its parameters to the
        /// Collection and SchemaVersion values by name.
        /// </summary>
        [JsonConstructor]
        public SchemaVersionedCollection(ICollection<T> collection, uint schemaVersion)
        {
            Collection = collection;
            SchemaVersion = schemaVersion;
        }

        /// <summary>
        /// Takes the version from the first item only; for example, items at versions 3 and 2 give
        /// a collection version of 3. A null or empty input leaves Collection null and
        /// SchemaVersion 0.
        /// </summary>
        public SchemaVersionedCollection(ICollection<T> collection)
        {
            if (collection == null || !collection.Any())
            {
                Collection = null;
            }
            else
            {
                Collection = collection;
                SchemaVersion = collection.First().SchemaVersion;
            }
        }
    }
}
