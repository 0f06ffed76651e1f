/*
 * Describes a Windows account with a display name and a protection flag, where identity is the
 * Name alone. Two users with the same Name but different DisplayName or IsProtected compare equal
 * and hash alike. ToString emits indented JSON through the Serialize extension. Clone is a
 * memberwise copy, which is enough because every property is a string or a bool.
 */
using System;
using SolleNix.Utils.Json;
using JetBrains.Annotations;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    [PublicAPI]
    public class WindowsUser : ICloneable
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool IsProtected { get; set; }

        public override string ToString()
        {
            return this.Serialize(Formatting.Indented);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((WindowsUser) obj);
        }

        protected bool Equals(WindowsUser other)
        {
            // Ordinal and case-sensitive, so "ADMIN" and "admin" are different users, while two
            // users with null names are equal.
            return string.Equals(Name, other.Name);
        }

        public override int GetHashCode()
        {
            return (Name != null ? Name.GetHashCode() : 0);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
