/*
 * Holds a serializable condition made of a pattern string and a kind, registry key or file path,
 * and compares instances by value. Equals and GetHashCode both use the pattern without regard to
 * case under the invariant culture, plus the kind, so instances that differ only in the case of
 * the pattern match and hash alike.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class ApplicationInstalledCondition
    {
        private string fPattern;
        private ConditionType fConditionType;

        [DataMember]
        public string Pattern
        {
            get
            {
                return this.fPattern;
            }
            set
            {
                this.fPattern = value;
            }
        }

        [DataMember]
        public ConditionType Type
        {
            get
            {
                return this.fConditionType;
            }
            set
            {
                this.fConditionType = value;
            }
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
            {
                return false;
            }
            if(ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base instance even with the same pattern and kind.
            return obj.GetType() == GetType() && Equals((ApplicationInstalledCondition)obj);
        }
        protected bool Equals(ApplicationInstalledCondition other)
        {
            // Patterns "ABC" and "abc" count as equal; two null patterns are also equal, while
            // null against a non-null pattern is not.
            return string.Equals(
                Pattern,
                other.Pattern,
                StringComparison.InvariantCultureIgnoreCase) && Type == other.Type;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same invariant ignore-case comparer as Equals so that equal instances
                // get equal hashes; a null pattern adds 0, and the unchecked block lets the
                // multiply by 397 wrap instead of throwing.
                return
                    ((Pattern != null
                      ? StringComparer
                            .InvariantCultureIgnoreCase.GetHashCode(
                                Pattern)
                      : 0) *
                     397) ^ Type.GetHashCode();
            }
        }

        public bool IsSatisfied()
        {
            return false;
        }

        public enum ConditionType
        {
            RegistryKey,
            FilePath
        }
    }
}
