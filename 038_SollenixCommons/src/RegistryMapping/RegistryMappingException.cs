using System;

namespace Sollenix.Commons.RegistryMapping
{
    /// <summary>
    /// Thrown when a class or property can't be mapped to the registry.
    /// </summary>
    public class RegistryMappingException : Exception
    {
        public RegistryMappingException(string message) : base(message)
        {
        }

        public RegistryMappingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
