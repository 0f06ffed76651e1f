/*
 * Bit flags for the drivers DriverWorkaroundUtils detects, combined with bitwise OR.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Sollenix.Network.Driver
{
    [Flags]
    public enum InstalledDriver
    {
        None = 0x01,
        Avast = 0x02,
        DrWeb = 0x04,
        SolleNixVpn = 0x08,
        Sophos = 0x10
    }
}
