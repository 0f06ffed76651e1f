namespace Sollenix.Global.Model.Settings
{
    using System.Runtime.Serialization;

    using Sollenix.Global.Model.Enums;

    using SolleNix.Utils.ProtobufNet;

    /// <summary>
    /// Proxy server settings
    /// </summary>
    [DataContract]
    public class ProxySettings
    {
        private ProxySettingsType proxySettingsType;

        private string proxyHost;

        /// <summary>
        /// No range check is made, so an out-of-range or zero port is stored as given.
        /// </summary>
        private int proxyPort;

        private string proxyUser;

        /// <summary>
        /// Held and serialized in plain form like the other members, so it appears wherever this
        /// object is serialized.
        /// </summary>
        private string proxyPassword;

        /// <summary>
        /// Gets or sets proxy settings type, could there be etcProxy or custom proxy
        /// </summary>
        [DataMember]
        public ProxySettingsType ProxySettingsType
        {
            get { return this.proxySettingsType; }
            set
            {
                this.proxySettingsType = value;
            }
        }

        /// <summary>
        /// Gets or sets proxy hostname
        /// </summary>
        [DataMember]
        public string ProxyHost
        {
            get
            {
                return this.proxyHost;
            }

            set
            {
                this.proxyHost = value;
            }
        }

        /// <summary>
        /// Gets or sets proxy port
        /// </summary>
        [DataMember]
        public int ProxyPort
        {
            get
            {
                return this.proxyPort;
            }

            set
            {
                this.proxyPort = value;
            }
        }

        /// <summary>
        /// Gets or sets proxy user
        /// </summary>
        [DataMember]
        public string ProxyUser
        {
            get
            {
                return this.proxyUser;
            }

            set
            {
                this.proxyUser = value;
            }
        }

        /// <summary>
        /// Gets or sets proxy password
        /// </summary>
        [DataMember]
        public string ProxyPassword
        {
            get
            {
                return this.proxyPassword;
            }

            set
            {
                this.proxyPassword = value;
            }
        }

        /// <summary>
        /// The JSON produced here may include ProxyPassword, so this output should be kept out of
        /// logs. Whether it does depends on the ToJsonString helper.
        /// </summary>
        public override string ToString()
        {
            return this.ToJsonString();
        }
    }
}
