/*
 * Holds static members for asking whether a domain name is reserved; IsReserved answers true for
 * every name it is given.
 */
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Network
{
    public abstract class ReservedDomains
    {
        private static string[] reservedDomains;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsReserved(string domainName)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
        private static void InitializeReservedDomains()
        {
        }
    }
}
