namespace Sollenix.Global.Model.Settings
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Sollenix.Global.Model.Enums;

    using SolleNix.Utils.ProtobufNet;

    /// <summary>
    /// Parental control settings
    /// </summary>
    [DataContract]
    public class ParentalControlSettings
    {
        private bool isSafeSearchEnabled;

        private bool isBlockExecutablesDownloadEnabled;

        /// <summary>
        /// The setter stores the string unchanged. Any hashing has to happen before assignment.
        /// </summary>
        private string password;

        private ParentalControlSensitivity sensitivity;

        /// <summary>
        /// The lists start as null until assigned or deserialized, so readers must handle null.
        /// Nothing here prevents duplicates or stops an entry from appearing in both the whitelist
        /// and the blacklist.
        /// </summary>
        private List<string> whitelist;
         
        private List<string> blacklist;

        /// <summary>
        /// Starts as null until assigned or deserialized. An empty list and null are kept distinct.
        /// </summary>
        private List<WindowsUser> managedUsers;

        /// <summary>
        /// Gets or sets a value indicating whether SafeSearch is enabled
        /// </summary>
        [DataMember]
        public bool IsSafeSearchEnabled
        {
            get
            {
                return this.isSafeSearchEnabled;
            }
            set
            {
                this.isSafeSearchEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether "Block executables download" option is enabled
        /// </summary>
        [DataMember]
        public bool IsBlockExecutablesDownloadEnabled
        {
            get
            {
                return this.isBlockExecutablesDownloadEnabled;
            }
            set
            {
                this.isBlockExecutablesDownloadEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets hashed parental control password
        /// </summary>
        [DataMember]
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Gets or sets parental control sensitivity
        /// </summary>
        [DataMember]
        public ParentalControlSensitivity Sensitivity
        {
            get
            {
                return this.sensitivity;
            }

            set
            {
                this.sensitivity = value;
            }
        }

        /// <summary>
        /// Gets or sets white list
        /// </summary>
        [DataMember]
        public List<string> Whitelist
        {
            get
            {
                return this.whitelist;
            }

            set
            {
                this.whitelist = value;
            }
        }

        /// <summary>
        /// Gets or sets black list
        /// </summary>
        [DataMember]
        public List<string> Blacklist
        {
            get
            {
                return this.blacklist;
            }

            set
            {
                this.blacklist = value;
            }
        }

        /// <summary>
        /// Gets or sets managed users
        /// </summary>
        [DataMember]
        public List<WindowsUser> ManagedUsers
        {
            get
            {
                return this.managedUsers;
            }

            set
            {
                this.managedUsers = value;
            }
        }

        /// <summary>
        /// Serializes through the ToJsonString extension, so the output may contain the Password
        /// value.
        /// </summary>
        public override string ToString()
        {
            return this.ToJsonString();
        }
    }
}
