/*
 * Holds parental control settings as a data contract. It renders them as a JSON string prefixed
 * with the type name, with the password left out, and supports equality, hashing and copying.
 * ToString sets up an IgnorableSerializerContractResolver to hide Password, then calls the
 * Serialize extension. Clone copies both obsolete string lists and clones each managed user, so
 * the copy's lists are separate from the source's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class ParentalControlSettings : ICloneable
    {
        [DataMember]
        public bool IsSafeSearchEnabled { get; set; }

        [DataMember]
        public bool IsBlockExecutablesDownloadEnabled { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public bool ProtectSettingWithPassword { get; set; }

        [DataMember]
        [Obsolete("Use DomainsAllowlist")]
        public List<string> Whitelist { get; set; }

        [DataMember]
        [Obsolete("Use DomainsBlocklist")]
        public List<string> Blacklist { get; set; }

        [DataMember]
        public List<WindowsUser> ManagedUsers { get; set; }

        [DataMember]
        public bool BlockAdultWebsites { get; set; }

        public override string ToString()
        {
            var contractResolver = new IgnorableSerializerContractResolver();
            // Password is excluded, so the text form never contains it. The result looks like the
            // type name, a colon and a space, then the indented JSON object.
            contractResolver.Ignore(GetType(), nameof(Password));

            var serializerSettings = new JsonSerializerSettings()
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = contractResolver
            };

            var str = new StringBuilder();

            str.Append(GetType().Name);
            str.Append(": ");
            str.Append(this.Serialize(Formatting.Indented, serializerSettings));

            return str.ToString();
        }

        protected bool Equals(ParentalControlSettings other)
        {
            // Compares only the two flags and ManagedUsers. The list goes through the static
            // object.Equals, which returns true when both are null and otherwise uses the list's
            // own Equals.
            return IsSafeSearchEnabled == other.IsSafeSearchEnabled && IsBlockExecutablesDownloadEnabled == other.IsBlockExecutablesDownloadEnabled && Equals(ManagedUsers, other.ManagedUsers);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ParentalControlSettings) obj);
        }

        public override int GetHashCode()
        {
            // Uses the same multiply-and-xor chain, with wraparound on overflow. A null Password
            // or ManagedUsers adds 0.
            unchecked
            {
                var hashCode = IsSafeSearchEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBlockExecutablesDownloadEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ (Password != null ? Password.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ManagedUsers != null ? ManagedUsers.GetHashCode() : 0);
                return hashCode;
            }
        }

        public object Clone()
        {
            var copy = (ParentalControlSettings) MemberwiseClone();

            // The new list copies the string references. Strings are immutable, so adding to or
            // removing from the copy's list leaves the source unchanged.
            copy.Whitelist = Whitelist == null ? null : new List<string>(Whitelist);

            copy.Blacklist = Blacklist == null ? null : new List<string>(Blacklist);


            // Each user is cloned one by one. Null entries stay null, and a null list stays null.
            copy.ManagedUsers = ManagedUsers?.Select(u => (WindowsUser) u?.Clone()).ToList();

            return copy;
        }
    }
}
