namespace Sollenix.Global.Model.Settings
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Sollenix.Global.Model.Enums;

    using SolleNix.Utils.ProtobufNet;

    /// <summary>
    /// Network settings
    /// </summary>
    [DataContract]
    public partial class NetworkSettings
    {
        private FilteringMode filteringMode;

        private bool isFilterHttpsEnabled;

        /// <summary>
        /// Nullable so that a missing value in old serialized data stays null rather than being
        /// read as false.
        /// </summary>
        private bool? ignoreEvSslCertificates;

        private bool filterEvCertificates;

        private bool isWfpDriverEnabled;

        /// <summary>
        /// No range check is made, so any int, including zero or a negative value, is stored as
        /// given.
        /// </summary>
        private int sollenixProxyPort;

        /// <summary>
        /// The list fields start as null and the setters store whatever reference they are given.
        /// Callers must assign the lists before Equals or GetHashCode run.
        /// </summary>
        private List<FilteredApplication> filteredApplications;

        private List<HttpsExclusion> httpsExclusionsList;

        private List<HttpsExclusion> evFilterAnywayExclusionsList;

        private ProxySettings proxySettings;

        private string certificateInstallUrl;

        /// <summary>
        /// Gets or sets a value indicating how connections should be processed
        /// </summary>
        [DataMember]
        public FilteringMode FilteringMode
        {
            get
            {
                return this.filteringMode;
            }
            set
            {
                this.filteringMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether application should filter https
        /// </summary>
        [DataMember]
        public bool IsFilterHttpsEnabled
        {
            get
            {
                return this.isFilterHttpsEnabled;
            }
            set
            {
                this.isFilterHttpsEnabled = value;
            }
        }

        /// <summary>
        /// Left for ProtoBuf serialization comtabilty.
        /// </summary>
        [DataMember]
        [System.Obsolete("This property is obsolete, please use FilterEvCertificates instead")]
        public bool? IgnoreEvSslCertificates
        {
            get
            {
                return this.ignoreEvSslCertificates;
            }
            set
            {
                this.ignoreEvSslCertificates = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we should filter EV certificates
        /// </summary>
        [DataMember]
        public bool FilterEvCertificates
        {
            get
            {
                return this.filterEvCertificates;
            }

            set
            {
                this.filterEvCertificates = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether WfpDriver is enabled
        /// </summary>
        [DataMember]
        public bool IsWfpDriverEnabled
        {
            get
            {
                return this.isWfpDriverEnabled;
            }
            set
            {
                this.isWfpDriverEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating port Sollenix will use to process http/https connections
        /// </summary>
        [DataMember]
        public int SollenixProxyPort
        {
            get
            {
                return this.sollenixProxyPort;
            }
            set
            {
                this.sollenixProxyPort = value;
            }
        }

        /// <summary>
        /// Gets or sets list of applications that we should filter with special whitelist mode
        /// </summary>
        [DataMember]
        public List<FilteredApplication> FilteredApplications
        {
            get
            {
                return this.filteredApplications;
            }
            set
            {
                this.filteredApplications = value;
            }
        }

        /// <summary>
        /// Gets or sets list of domains that we should exclude from ssl filter in TunnelingOnly and Blocking mode
        /// </summary>
        [DataMember]
        public List<HttpsExclusion> HttpsExclusionsList
        {
            get
            {
                return this.httpsExclusionsList;
            }
            set
            {
                this.httpsExclusionsList = value;
            }
        }

        /// <summary>
        /// Gets or sets list of domains that we should filter anyway even EV certificates exist
        /// </summary>
        [DataMember]
        public List<HttpsExclusion> EvFilterAnywayExclusionsList
        {
            get
            {
                return this.evFilterAnywayExclusionsList;
            }
            set
            {
                this.evFilterAnywayExclusionsList = value;
            }
        }

        /// <summary>
        /// Gets or sets proxy settings
        /// </summary>
        [DataMember]
        public ProxySettings ProxySettings
        {
            get
            {
                return this.proxySettings;
            }
            set
            {
                this.proxySettings = value;
            }
        }

        /// <summary>
        /// Serialized like the other members, but excluded from Equals and GetHashCode.
        /// </summary>
        [DataMember]
        public string CertificateInstallUrl
        {
            get
            {
                return this.certificateInstallUrl;
            }

            set
            {
                this.certificateInstallUrl = value;
            }
        }

        /// <summary>
        /// The JSON comes from the ToJsonString extension, so it reflects whatever members that
        /// helper serializes.
        /// </summary>
        public override string ToString()
        {
            return this.ToJsonString();
        }

        protected bool Equals(NetworkSettings other)
        {
            // Compares the current field values, so two instances that are equal now can differ
            // after a later setter call. Neither IgnoreEvSslCertificates nor CertificateInstallUrl
            // takes part, so settings differing only in those count as equal.
            return this.filteringMode == other.filteringMode
                   && this.isFilterHttpsEnabled == other.isFilterHttpsEnabled
                   && this.filterEvCertificates == other.filterEvCertificates
                   && this.isWfpDriverEnabled == other.isWfpDriverEnabled
                   && this.sollenixProxyPort == other.sollenixProxyPort
                   && this.ProxySettings.Equals(other.proxySettings)
                   && SequenceEqualsHelper(this.filteredApplications, other.filteredApplications)
                   && SequenceEqualsHelper(this.httpsExclusionsList, other.httpsExclusionsList)
                   && SequenceEqualsHelper(this.evFilterAnywayExclusionsList, other.evFilterAnywayExclusionsList);
        }

        /// <summary>
        /// Only the same five scalar fields as Equals feed this hash. Each step multiplies by 397
        /// and XORs the next field, wrapping on overflow inside unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)this.filteringMode;
                hashCode = (hashCode * 397) ^ this.isFilterHttpsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.filterEvCertificates.GetHashCode();
                hashCode = (hashCode * 397) ^ this.isWfpDriverEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ this.sollenixProxyPort;
                // Throws NullReferenceException when proxySettings is null, so hashing needs the
                // proxy settings assigned.
                hashCode = (hashCode * 397) ^ this.proxySettings.GetHashCode();
                // List.GetHashCode is reference-based, so two instances holding distinct lists
                // with equal contents will usually hash differently. Any of these null lists
                // throws here.
                hashCode = (hashCode * 397) ^ this.filteredApplications.GetHashCode();
                hashCode = (hashCode * 397) ^ this.httpsExclusionsList.GetHashCode();
                hashCode = (hashCode * 397) ^ this.evFilterAnywayExclusionsList.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Override to fix a ReSharper warning "Possible System.NullReferenceException" 
        /// "Implicitly implemented interface 'Equals' is called via base keyword, which is prone to developer errors and changes in base type implementation"
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and exact-type checks come first so the cast below cannot fail. A subclass
            // instance never equals a NetworkSettings instance.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((NetworkSettings)obj);
        }
    }
}
