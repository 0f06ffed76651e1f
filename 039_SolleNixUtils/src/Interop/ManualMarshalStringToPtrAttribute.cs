namespace SolleNix.Utils.Interop
{
    using System;

    /// <summary>
    /// Manual marshal string to ptr attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManualMarshalStringToPtrAttribute : Attribute
    {
    }
}
