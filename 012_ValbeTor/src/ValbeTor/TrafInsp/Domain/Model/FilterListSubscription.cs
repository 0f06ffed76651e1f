/*
 * Describes one subscribed filter list and controls its own serialization through ISerializable.
 * GetObjectData writes six named values, and the deserialization constructor reads the same names
 * back.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace ValbeTor.TrafInsp.Domain.Model
{
    [Serializable]
    public class FilterListSubscription : ISerializable
    {
        public FilterListSubscription()
        {
        }

        /// <summary>
        /// The formatter calls this during deserialization. Each key must match a name written by
        /// GetObjectData, since SerializationInfo throws when a requested key is missing.
        /// </summary>
        public FilterListSubscription(SerializationInfo info, StreamingContext context)
        {
            this.FilterId = info.GetInt64("filterId");
            this.FilterName = info.GetString("filterName");
            this.Description = info.GetString("description");
            this.Version = info.GetString("version");
            this.Enabled = info.GetBoolean("enabled");
            this.TimeUpdated = info.GetDateTime("timeUpdated");
        }

        #region [Public properties]

        public long FilterId { get; set; }

        public string FilterName { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public bool Enabled { get; set; }

        public DateTime TimeUpdated { get; set; }

        #endregion

        #region [ISerializable implementation]

        /// <summary>
        /// Writes every property under a lower-camel key. A new property needs both a matching
        /// AddValue here and a Get call in the constructor, or its value is lost on a round trip.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("filterId", this.FilterId);
            info.AddValue("filterName", this.FilterName);
            info.AddValue("description", this.Description);
            info.AddValue("version", this.Version);
            info.AddValue("enabled", this.Enabled);
            info.AddValue("timeUpdated", this.TimeUpdated);
        }
        #endregion
    }
}
