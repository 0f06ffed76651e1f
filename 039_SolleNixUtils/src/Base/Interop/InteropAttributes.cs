namespace SolleNix.Utils.Base.Interop
{
    using System;

    // The marshalling attributes under the name the native API structs import. Each is the
    // SolleNix.Utils.Interop attribute of the same name, so one reader serves both.

    public class ManualMarshalStringToPtrAttribute : SolleNix.Utils.Interop.ManualMarshalStringToPtrAttribute
    {
    }

    public class ManualMarshalPtrToStringAttribute : SolleNix.Utils.Interop.ManualMarshalPtrToStringAttribute
    {
    }

    public class NativeNameAttribute : SolleNix.Utils.Interop.NativeNameAttribute
    {
        public NativeNameAttribute(string nativeName) : base(nativeName)
        {
        }
    }

    /// <summary>
    /// Names the native type (struct::field) that a managed field mirrors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NativeTypeAttribute : Attribute
    {
        public NativeTypeAttribute(string nativeType)
        {
            NativeType = nativeType;
        }

        public string NativeType { get; }
    }
}
