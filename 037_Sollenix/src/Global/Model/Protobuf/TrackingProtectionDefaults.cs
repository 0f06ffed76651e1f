/*
 * Packs seven tracking-protection default values into one serializable object. The constructor
 * copies each argument into the property of the same name, and all seven properties are marked
 * [DataMember], the members data-contract serialization reads and writes.
 */
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// The core's tracking-protection defaults as the service sends them to the UI
    /// (GetTrackingProtectionDefaults), which sets TrackingProtectionSettingsPreset's static defaults from them.
    /// The split strategy travels as its number.
    /// </summary>
    [DataContract]
    public class TrackingProtectionDefaults
    {
        /// <summary>
        /// There is no parameterless constructor, so code builds the object with all seven values
        /// at once. Several parameters share a type (two int TTLs, two uint fragment sizes), so
        /// passing them in the wrong order still compiles and swaps the defaults without any error.
        /// </summary>
        public TrackingProtectionDefaults(int defaultFirstPartyCookiesTtlMin, int defaultThirdPartyCookiesTtlMin, string defaultHiddenIp,
            uint defaultClientHelloSplitFragmentSize, uint defaultHttpSplitFragmentSize, bool defaultHttpSpaceJugglingEnabled,
            int defaultClientHelloSplitStrategy)
        {
            DefaultFirstPartyCookiesTtlMin = defaultFirstPartyCookiesTtlMin;
            DefaultThirdPartyCookiesTtlMin = defaultThirdPartyCookiesTtlMin;
            DefaultHiddenIp = defaultHiddenIp;
            DefaultClientHelloSplitFragmentSize = defaultClientHelloSplitFragmentSize;
            DefaultHttpSplitFragmentSize = defaultHttpSplitFragmentSize;
            DefaultHttpSpaceJugglingEnabled = defaultHttpSpaceJugglingEnabled;
            DefaultClientHelloSplitStrategy = defaultClientHelloSplitStrategy;
        }

        [DataMember]
        public int DefaultFirstPartyCookiesTtlMin { get; set; }

        [DataMember]
        public int DefaultThirdPartyCookiesTtlMin { get; set; }

        /// <summary>
        /// The hidden IP default is a plain string: any value, including null, is stored, and
        /// nothing here checks its form.
        /// </summary>
        [DataMember]
        public string DefaultHiddenIp { get; set; }

        [DataMember]
        public uint DefaultClientHelloSplitFragmentSize { get; set; }

        [DataMember]
        public uint DefaultHttpSplitFragmentSize { get; set; }

        [DataMember]
        public bool DefaultHttpSpaceJugglingEnabled { get; set; }

        [DataMember]
        public int DefaultClientHelloSplitStrategy { get; set; }
    }
}
