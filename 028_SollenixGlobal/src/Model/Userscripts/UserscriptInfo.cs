/*
 * Holds the saved state of one installed userscript: its parsed metadata, two timestamps, and an
 * enabled flag. DataContract and DataMember put the four public properties into data contract
 * serialization, and the private fields themselves are not marked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// Class represents information about userscript
    /// </summary>
    [DataContract]
    public class UserscriptInfo
    {
        /// <summary>
        /// Null until Meta is set, so code reading Meta.Name or other metadata must handle a
        /// missing value.
        /// </summary>
        private UserscriptMeta _meta;
        private DateTime _installationTime;
        private DateTime _lastUpdateCheckTime;
        /// <summary>
        /// Defaults to false, so an instance built with the default constructor counts as disabled.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Last userscript updated time
        /// </summary>
        [DataMember]
        public DateTime LastUpdateTime
        {
            // LastUpdateTime has no field of its own: it reads and writes _installationTime, so
            // changing this property changes the only time stored in that field.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _installationTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _installationTime = value; }
        }

        /// <summary>
        /// Last userscript checking update time
        /// </summary>
        [DataMember]
        public DateTime LastUpdateCheckTime
        {
            // DateTime.MinValue until set, which marks a script that has never had its update
            // checked.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _lastUpdateCheckTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _lastUpdateCheckTime = value; }
        }

        /// <summary>
        /// If userscript is enabled
        /// </summary>
        [DataMember]
        public bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isEnabled = value; }
        }

        /// <summary>
        /// Userscript meta info
        /// </summary>
        [DataMember]
        public UserscriptMeta Meta
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _meta; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _meta = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Equals(UserscriptInfo other)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            return default(int);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return default(string);
        }

        /// <summary>
        /// Sets nothing: Meta stays null and both timestamps stay at DateTime.MinValue until the
        /// caller fills them in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptInfo()
        {
        }
    }
}
