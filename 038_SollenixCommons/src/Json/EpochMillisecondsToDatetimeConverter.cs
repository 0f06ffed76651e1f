namespace Sollenix.Commons.Json {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// Class converter
    /// </summary>
    public class EpochMillisecondsToDatetimeConverter : DateTimeConverterBase
    {
        /// <summary>
        /// Unix epoch in UTC. Both directions count milliseconds from this instant, so the value
        /// read back has Kind Utc.
        /// </summary>
        private static readonly DateTime EPOCH_DATETIME = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Writes the json.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var toSerialize = (DateTime)value;
            var elapsedTime = toSerialize.Subtract(EPOCH_DATETIME);
            // Written as a raw number, not a quoted string. The invariant culture keeps '.' as the
            // decimal separator, and fractional milliseconds are kept, e.g. 2.5 seconds after the
            // epoch writes 2500.5 in 1970 terms.
            writer.WriteRawValue(elapsedTime.TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the json.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value.</param>
        /// <param name="serializer">The serializer.</param>
        /// <returns>
        /// The datetime
        /// </returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives null instead of a DateTime. Convert.ToInt64 accepts integer or
            // numeric string tokens.
            return reader.Value == null ? null : (object)EPOCH_DATETIME.AddMilliseconds(Convert.ToInt64(reader.Value));
        }
    }
}
