/*
 * Holds one network setup as a serializable value object: the filtration mode, the upstream proxy
 * settings and credentials, a second optional proxy port, and the HTTPS filtering and WFP driver
 * flags. It can be built from explicit values, from the default application state, or by copying
 * another configuration's network section. Equality and hashing both use the same nine properties,
 * so two instances with equal settings count as the same value. ToString renders every property,
 * including ProxyPassword, one per line.
 */
namespace Sollenix.Domain.Settings
{
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Text;

    using Sollenix.Domain.State;

    /// <summary>
    /// Each public property carries DataMember, so all nine settings go into serialized data.
    /// </summary>
    [DataContract]
    public class NetworkConfiguration
    {
        /// <summary>
        /// Proxy host, port, user, password and SollenixProxyPort are not set here and stay null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NetworkConfiguration(FiltrationMode filtrationMode, ProxySettings proxySettings, bool filterHttps, bool isWfpDriverEnabled)
        {
            this.FiltrationMode = filtrationMode;
            this.ProxySettings = proxySettings;
            this.FilterHttps = filterHttps;
            this.IsWfpDriverEnabled = isWfpDriverEnabled;
        }

        /// <summary>
        /// Only the two flags are taken from the default application state. Every other property
        /// keeps its type default: null references, null ports and the zero value of each enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NetworkConfiguration()
        {
            this.FilterHttps = ((ApplicationState)Configurations.DefaultApplicationState).Configuration.NetworkConfiguration.FilterHttps;
            this.IsWfpDriverEnabled = ((ApplicationState)Configurations.DefaultApplicationState).Configuration.NetworkConfiguration.IsWfpDriverEnabled;
        }

        /// <summary>
        /// Copies all nine properties from the network section of the given configuration, so
        /// changing the copy does not change the source. A null configuration, or a null network
        /// section, throws when it is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NetworkConfiguration(Configuration configuration)
        {
            this.ProxyHost = configuration.NetworkConfiguration.ProxyHost;
            this.ProxySettings = configuration.NetworkConfiguration.ProxySettings;
            this.ProxyPort = configuration.NetworkConfiguration.ProxyPort;
            this.FiltrationMode = configuration.NetworkConfiguration.FiltrationMode;
            this.ProxyPassword = configuration.NetworkConfiguration.ProxyPassword;
            this.ProxyUser = configuration.NetworkConfiguration.ProxyUser;
            this.SollenixProxyPort = configuration.NetworkConfiguration.SollenixProxyPort;

            this.FilterHttps = configuration.NetworkConfiguration.FilterHttps;
            this.IsWfpDriverEnabled = configuration.NetworkConfiguration.IsWfpDriverEnabled;
        }

        [DataMember]
        public ProxySettings ProxySettings { get; set; }

        [DataMember]
        public string ProxyHost { get; set; }

        [DataMember]
        public int? ProxyPort { get; set; }

        [DataMember]
        public string ProxyUser { get; set; }

        [DataMember]
        public string ProxyPassword { get; set; }

        [DataMember]
        public FiltrationMode FiltrationMode { get; set; }

        [DataMember]
        public int? SollenixProxyPort { get; set; }

        [DataMember]
        public bool FilterHttps { get; set; }

        [DataMember]
        public bool IsWfpDriverEnabled { get; set; }

        /// <summary>
        /// Both operators go through the static object.Equals, which returns true for two nulls and
        /// false when just one side is null.
        /// </summary>
        public static bool operator ==(NetworkConfiguration left, NetworkConfiguration right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(NetworkConfiguration left, NetworkConfiguration right)
        {
            return !Equals(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Appends one formatted line per property, in the order they are declared.
            var builder = new StringBuilder();
            builder.AppendFormat("IelvQCf8fc6Ru61tHkeOn3j3ypGR+ZPS14+As2u82lFaea3T2azxZsc=", this.ProxySettings).AppendLine();
            builder.AppendFormat("IDI08DMsMU01jnxKFQ3SVriQ5IqZ3Yh7XNFIPivLM3UsAGwA0b+hwOx4aRmTx9XYuHxg8JWotLyMQn9Ayp+N4Tm9En/gB4Qb9ijKB+VXU=", ProxyHost).AppendLine();
            builder.AppendFormat("dewfUE02SuEl6/g6aMaPWI/L+fmx6w37DH8WMTPw7leyL/UzsG0Cv4XL95kCUeVgJxkaoA==", ProxyPort).AppendLine();
            builder.AppendFormat("9AxOPVouK2li+25PJmc20xkz1zTI3Z3jdZ7PUKmo9p6ngKc=", ProxyUser).AppendLine();
            builder.AppendFormat("WdQMA/yQZiflj6X81zOb/Amiwl65CccRrbNKMatFAIzhwzRRbQMC7Wa8", ProxyPassword).AppendLine();
            builder.AppendFormat("zoEZ1wgtO3iFHJviW8HXXhSfbu18Ui8f52IOiT2aZE/TE0U8G4U5jS7R7KZRyHxVk80W1H9v", this.FiltrationMode).AppendLine();
            builder.AppendFormat("SIIxEXzUCPvUG8rYJaF9S4mGDnX+cbQWuzGFwLKGlHikskYLPRyXgGkXSSfBEA==", SollenixProxyPort).AppendLine();
            builder.AppendFormat("S7+pbMICaMAZHURZ6pI0a7lafepq24rZyAlh7bW8b1PRdskt4PK7lXxlnLsJxiaiHsxoVOXx3g==", FilterHttps).AppendLine();
            // The final line has no AppendLine, so the text does not end with a newline.
            builder.AppendFormat("Jzvnj8OGK0reBknTnJSESy/7+oWe6ts/9Y0isfQ16Hiv22l2J+Gnor8mvJyfM8zCvL0EuGYKzIVfP9+8Fgjr1x5+JxDZHOq6", IsWfpDriverEnabled);
            return builder.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The check needs the exact runtime type, so an instance of a derived class never
            // equals a base instance.
            return obj.GetType() == typeof(NetworkConfiguration) && this.Equals((NetworkConfiguration)obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(NetworkConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nullable ports are equal when both are null or both hold the same number. Strings
            // are compared by ordinal value.
            return Equals(other.ProxySettings, this.ProxySettings) && Equals(other.ProxyHost, this.ProxyHost) && Equals(other.ProxyPassword, this.ProxyPassword) && Equals(other.FiltrationMode, this.FiltrationMode) && Equals(other.ProxyUser, this.ProxyUser) && Equals(other.ProxyPort, this.ProxyPort) && Equals(other.SollenixProxyPort, this.SollenixProxyPort) && FilterHttps.Equals(other.FilterHttps) && this.IsWfpDriverEnabled.Equals(other.IsWfpDriverEnabled);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Hashes the same nine properties that Equals compares, so equal instances get equal
            // hashes. The properties can be set after construction, so changing one changes the
            // hash. Example: ProxySettings 1 and ProxyHost null gives 1*397 ^ 0 = 397 after the
            // second step.
            int result = (int)this.ProxySettings;
            result = (result * 397) ^ (this.ProxyHost != null ? this.ProxyHost.GetHashCode() : 0);
            // A null nullable int hashes to 0, the same value a null string gives in the steps
            // above.
            result = (result * 397) ^ this.ProxyPort.GetHashCode();
            result = (result * 397) ^ (this.ProxyUser != null ? this.ProxyUser.GetHashCode() : 0);
            result = (result * 397) ^ (this.ProxyPassword != null ? this.ProxyPassword.GetHashCode() : 0);
            result = (result * 397) ^ (int)this.FiltrationMode;
            result = (result * 397) ^ this.SollenixProxyPort.GetHashCode();
            result = (result * 397) ^ this.FilterHttps.GetHashCode();
            result = (result * 397) ^ this.IsWfpDriverEnabled.GetHashCode();
            return result;
        }
    }
}
