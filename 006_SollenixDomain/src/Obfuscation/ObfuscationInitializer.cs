/*
 * An internal partial class with an empty static Initialize method and an empty static
 * constructor. Its instance constructor passes the new instance to txqUliMdkSFRJJNsOeK. All three
 * are marked NoInlining, so each stays a separate call.
 */
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Obfuscation
{
    internal partial class ObfuscationInitializer
    {
        static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObfuscationInitializer()
        {
            txqUliMdkSFRJJNsOeK(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ObfuscationInitializer()
        {
        }
    }
}
