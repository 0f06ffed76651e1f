/*
 * Describes a test for whether some application is present: a Pattern read either as a registry
 * key or as a file path, depending on Type. IsSatisfied runs the test. Equality and hashing
 * compare Pattern and Type, so identical conditions collapse into one in sets.
 */
using System;
using System.Runtime.Serialization;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Global.Model.Settings
{
    [DataContract]
    public class ApplicationInstalledCondition : ICloneable
    {
        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public ConditionType Type { set; get; }

        public override bool Equals(object obj)
        {
            var other = obj as ApplicationInstalledCondition;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        protected bool Equals(ApplicationInstalledCondition other)
        {
            return string.Equals(Pattern, other.Pattern) && Type.Equals(other.Type);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Pattern != null ? Pattern.GetHashCode() : 0) * 397) ^ Type.GetHashCode();
            }
        }

        /// <summary>
        /// Any Type other than the two handled cases falls through to false.
        /// </summary>
        public bool IsSatisfied()
        {
            switch (Type)
            {
                case ConditionType.RegistryKey:
                    {
                        return RegistryUtils.IsRegistryKeyExists(Pattern);
                    }
                case ConditionType.FilePath:
                    {
                        // Environment variables are expanded first, so for example
                        // %ProgramFiles%\App\app.exe becomes a full folder path before the
                        // existence check. A null Pattern throws ArgumentNullException here.
                        var expandedPath = Environment.ExpandEnvironmentVariables(Pattern);
                        Logger.Verbose($"File check: expanded path is '{expandedPath}'");
                        return PathUtils.IsPathExists(expandedPath);
                    }
            }
            return false;
        }

        public object Clone()
        {
            // A shallow copy is enough because the two fields are a string and an enum.
            return MemberwiseClone();
        }

        public enum ConditionType
        {
            RegistryKey,
            FilePath
        }
    }
}
