/*
 * Holds an application identifier and a first-run time for telemetry, with JSON names fixed to
 * appId and firstRunDate.
 */
using System;
using Newtonsoft.Json;
using JetBrains.Annotations;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    [PublicAPI]
    public class TelemetrySettings
    {
        [DataMember]
        [JsonProperty("appId")]
        public string AppId { get; set; }

        [DataMember]
        [JsonProperty("firstRunDate")]
        public DateTime FirstRunDateUtc { get; set; }
    }
}
