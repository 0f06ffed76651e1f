/*
 * Identifies a cached process by name and id. Equality needs both to match, with an ordinal name
 * comparison, and the hash mixes both. CompareTo orders by id alone, so ("a", 5) and ("b", 5)
 * compare as 0 yet are not equal.
 */
using System;

namespace Sollenix.Commons.Windows
{
    public class ProcessCacheKey : IComparable<ProcessCacheKey>
    {
        private readonly int m_ProcessId;
        private readonly string m_ProcessName;

        public ProcessCacheKey(string processName, int processId)
        {
            m_ProcessId = processId;
            m_ProcessName = processName;
        }

        private int ProcessId
        {
            get
            {
                return m_ProcessId;
            }
        }

        private string ProcessName
        {
            get
            {
                return m_ProcessName;
            }
        }

        public int CompareTo(ProcessCacheKey other)
        {
            return ProcessId.CompareTo(other.ProcessId);
        }

        bool Equals(ProcessCacheKey other)
        {
            return ProcessId == other.ProcessId && string.Equals(ProcessName, other.ProcessName);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the id * 397 product wrap on overflow instead of throwing.
                int hashCode = (ProcessId * 397) ^ (ProcessName != null ? ProcessName.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // The is test also accepts subclasses, which then go to the private typed Equals.
            if (obj is ProcessCacheKey)
            {
                return Equals((ProcessCacheKey)obj);
            }
            return false;
        }
    }
}
