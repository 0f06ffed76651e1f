/*
 * Marker attribute for classes, fields, methods or properties with an optional Message, which
 * stays null when the parameterless constructor is used.
 */
using System;

namespace Sollenix.Commons.Utils
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public class TempWorkaroundAttribute : Attribute
    {
        public string Message { get; private set; }

        public TempWorkaroundAttribute()
        {
        }

        public TempWorkaroundAttribute(string message)
        {
            Message = message;
        }
    }
}
