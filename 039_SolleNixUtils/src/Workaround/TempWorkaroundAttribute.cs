using System;

namespace SolleNix.Utils.Workaround
{
    /// <summary>
    /// Marks code that contains a temporary workaround
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class TempWorkaroundAttribute : Attribute
    {
        public TempWorkaroundAttribute()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves Message null.
        /// </summary>
        public TempWorkaroundAttribute(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Workaround description
        /// </summary>
        public string Message { get; private set; }
    }
}
