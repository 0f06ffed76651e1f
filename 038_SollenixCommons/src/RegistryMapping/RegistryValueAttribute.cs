using System;

namespace Sollenix.Commons.RegistryMapping
{
    [AttributeUsage( AttributeTargets.Property )]
    public class RegistryValueAttribute : Attribute
    {
        /// <summary>
        /// Specifies registry value that should be used for this property
        /// </summary>
        public String Value { get; set; }

        /// <summary>
        /// Only needed for list properties. 
        /// </summary>
        public string MultiValueDelimiter { get; set; }

        /// <summary>
        /// Read back through ToString and parsed like stored text, so a bool property reads true
        /// only for a default whose text is "1".
        /// </summary>
        public object DefaultValue { get; set; }
    }
}
