namespace SolleNix.Utils.HashUtils
{
    using System;

    /// <summary>
    /// Marks a mapper or comparer with the hash of the data classes it was written for; a change
    /// of those classes asks for the value to be reviewed and raised.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class SupportedVersionHashAttribute : Attribute
    {
        public SupportedVersionHashAttribute(int hash)
        {
            Hash = hash;
        }

        public int Hash { get; }
    }
}
