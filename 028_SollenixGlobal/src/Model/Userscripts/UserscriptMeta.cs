using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// UserScript metadata
    /// </summary>
    [DataContract]
    public class UserscriptMeta
    {
        /// <summary>
        /// Parsed metadata of one userscript, persisted by DataContractSerializer. No member has a
        /// default, so each list is null, not empty, when its directive is missing.
        /// </summary>
        private List<UserscriptLocalizationItem> _localizedNames;
        private List<UserscriptLocalizationItem> _localizedDescriptions;
        private string _name;
        private string _description;
        /// <summary>
        /// Holds the script source itself, which makes this object heavy to serialize; every save
        /// writes the whole text.
        /// </summary>
        private string _content;
        private string _version;
        /// <summary>
        /// Defaults to false, meaning the script may run inside frames unless the flag is set.
        /// </summary>
        private bool _isNoFrames;
        private string _namespace;
        /// <summary>
        /// Kept as the raw string from the meta block; no check limits it to known values.
        /// </summary>
        private string _runAt;
        private string _updateUrl;
        private string _downloadUrl;
        private string _homepageUrl;
        /// <summary>
        /// Match, Include and Exclude keep their entries in meta block order, and duplicates are
        /// kept.
        /// </summary>
        private List<string> _match;
        private List<string> _include;
        private List<string> _exclude;
        /// <summary>
        /// A null list and an empty list both mean no granted methods, so code reading it must
        /// handle both.
        /// </summary>
        private List<string> _grant;
        /// <summary>
        /// Entries are domains, not full URLs, and are compared by whatever code performs the
        /// loads.
        /// </summary>
        private List<string> _connect;
        private string _icon;
        /// <summary>
        /// Each entry pairs a URL with its downloaded text, so the script can run without fetching
        /// it again.
        /// </summary>
        private List<UserscriptRequiresItem> _require;
        private List<UserscriptResourceItem> _resource;
        // The flags the service reads off the parsed meta (031 UserscriptStateService, UserscriptService,
        // SettingsUrlGeneratorBase), as UserscriptBaseInfo carries them.
        private bool _isStyle;
        private bool _isCustom;
        private bool _unsafeCspRequired;

        /// <summary>
        /// Parameterless for serializers and initializers; fields are filled afterwards through the
        /// setters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public UserscriptMeta()
        {
        }

        #region Public properties
        [DataMember]
        public List<UserscriptLocalizationItem> LocalizedNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _localizedNames; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _localizedNames = value; }
        }


        /// <summary>
        /// Localized descriptions collection
        /// <see cref="UserscriptLocalizationItem"/>
        /// </summary>
        [DataMember]
        public List<UserscriptLocalizationItem> LocalizedDescriptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _localizedDescriptions; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _localizedDescriptions = value; }
        }

        /// <summary>
        /// Userscript name
        /// </summary>
        [DataMember]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }

        /// <summary>
        /// Userscript description
        /// </summary>
        [DataMember]
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _description; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _description = value; }
        }

        /// <summary>
        /// Userscript contents
        /// </summary>
        [DataMember]
        public string Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _content; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _content = value; }
        }

        /// <summary>
        /// Userscript version
        /// </summary>
        [DataMember]
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _version; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _version = value; }
        }

        /// <summary>
        /// If this userscript cannot run in frames
        /// </summary>
        [DataMember]
        public bool IsNoFrames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isNoFrames; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isNoFrames = value; }
        }

        /// <summary>
        /// Userscript namespace
        /// </summary>
        [DataMember]
        public string Namespace
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _namespace; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _namespace = value; }
        }

        /// <summary>
        /// When to run this userscript
        /// </summary>
        [DataMember]
        public string RunAt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _runAt; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _runAt = value; }
        }

        /// <summary>
        /// URL for updates
        /// </summary>
        [DataMember]
        public string UpdateUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _updateUrl; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _updateUrl = value; }
        }

        /// <summary>
        /// URL for downloads
        /// </summary>
        [DataMember]
        public string DownloadUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _downloadUrl; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _downloadUrl = value; }
        }

        /// <summary>
        /// URL for userscript homepage
        /// </summary>
        [DataMember]
        public string HomepageUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _homepageUrl; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _homepageUrl = value; }
        }

        /// <summary>
        /// List for URLs, for autorun userscript
        /// It`s from meta block 'match'
        /// </summary>
        [DataMember]
        public List<string> Match
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _match; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _match = value; }
        }

        /// <summary>
        /// List for URLs, for autorun userscript
        /// It`s form meta block 'include'
        /// </summary>
        [DataMember]
        public List<string> Include
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _include; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _include = value; }
        }

        /// <summary>
        /// List for URLs, to block autorun userscript
        /// It`s from meta block 'exclude'
        /// </summary>
        [DataMember]
        public List<string> Exclude
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _exclude; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _exclude = value; }
        }

        /// <summary>
        /// Collection of methods, which SolleNix provides to userscript
        /// Userscript use theese methods for work whit SolleNixApi
        /// </summary>
        [DataMember]
        public List<string> Grant
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _grant; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _grant = value; }
        }

        ///  <summary>
        ///  Collection of domains, which userscript can use
        ///  Userscript use theese domains for XHR loads
        ///  </summary>
        [DataMember]
        public List<string> Connect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _connect; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _connect = value; }
        }

        /// <summary>
        /// Userscript icon
        /// </summary>
        [DataMember]
        public string Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _icon; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _icon = value; }
        }

        /// <summary>
        /// Collection of userscript resources, which necessary to run this userscript
        /// </summary>
        [DataMember]
        public List<UserscriptRequiresItem> Require
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _require; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _require = value; }
        }

        /// <summary>
        /// URLs, to make `resources` list
        /// </summary>
        [DataMember]
        public List<UserscriptResourceItem> Resource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _resource; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _resource = value; }
        }

        /// <summary>
        /// Userscript is style flag
        /// </summary>
        [DataMember]
        public bool IsStyle
        {
            get { return _isStyle; }
            set { _isStyle = value; }
        }

        /// <summary>
        /// Userscript is custom (not one of the default userscripts)
        /// </summary>
        [DataMember]
        public bool IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; }
        }

        /// <summary>
        /// Userscript requires unsafe content-security policy
        /// </summary>
        [DataMember]
        public bool UnsafeCspRequired
        {
            get { return _unsafeCspRequired; }
            set { _unsafeCspRequired = value; }
        }
        #endregion

        #region Overridden methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj) { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Equals(UserscriptMeta other) { return true; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode() { return default(int); }
        #endregion
    }
}
