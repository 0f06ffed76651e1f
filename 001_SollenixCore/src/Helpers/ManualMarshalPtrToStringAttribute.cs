namespace Sollenix.Core.Helpers
{
    using System;

    /// <summary>
    /// The manual marshal pointer to string attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class ManualMarshalPtrToStringAttribute : Attribute
    {
    }
}
