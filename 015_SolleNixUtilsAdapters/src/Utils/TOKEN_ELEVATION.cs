/*
 * Holds one unsigned flag laid out like the Windows TOKEN_ELEVATION structure, where nonzero means
 * elevated.
 */
using System.Security;

namespace SolleNix.Utils.Base.Utils
{
    public struct TOKEN_ELEVATION
    {
        public uint TokenIsElevated;
    }
}
