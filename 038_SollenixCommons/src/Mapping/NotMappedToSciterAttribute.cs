using System;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Indicates that a certain property does not have to be mapped to Sciter
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotMappedToSciterAttribute : Attribute
    {
    }
}
