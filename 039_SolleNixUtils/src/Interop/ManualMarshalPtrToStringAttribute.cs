using System;

namespace SolleNix.Utils.Interop
{
    /// <summary>
    /// Represents the attribute that indicates to perform the manual marshalling of C++ memory
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ManualMarshalPtrToStringAttribute : Attribute
    {
    }
}
