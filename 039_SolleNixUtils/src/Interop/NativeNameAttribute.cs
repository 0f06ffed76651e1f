namespace SolleNix.Utils.Interop
{
    using System;

    /// <summary>
    /// Attribute which indicate native name of structure field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NativeNameAttribute : Attribute
    {
        /// <summary>
        /// Gets native name.
        /// </summary>
        public string NativeName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NativeNameAttribute"/> class.
        /// </summary>
        /// <param name="nativeName">Native name.</param>
        public NativeNameAttribute(string nativeName)
        {
            // Stored as given; a null or empty name is not rejected.
            this.NativeName = nativeName;
        }
    }
}
