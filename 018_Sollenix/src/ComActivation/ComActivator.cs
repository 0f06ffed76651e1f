/*
 * Creates a COM object from a CLSID passed as a boxed GUID string, casting it to T.
 */
using System;
using System.Runtime.CompilerServices;

namespace ComActivation
{
    internal static class ComActivator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T CreateComObject<T>(object clsid)
        {
            return (T)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid((string)clsid)));
        }
    }
}
