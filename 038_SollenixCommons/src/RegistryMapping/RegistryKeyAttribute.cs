using System;

namespace Sollenix.Commons.RegistryMapping
{
    /// <summary>
    /// Specifies registry mapping information on class level
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
	public class RegistryKeyAttribute : Attribute
    {
        /// <summary>
        /// HKCU | HKLM. Specifies the root hive for class mapping.
        /// </summary>
        public String Key { get; set; }

        /// <summary>
        /// Path property of the class. Example: SYSTEM\\CurrentControlSet\\Services\\Dnscache\\Parameters\\MyFirewall
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// If this property is true then SaveTo operation don't alter registry value
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
