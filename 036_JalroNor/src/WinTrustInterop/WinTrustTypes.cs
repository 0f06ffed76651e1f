using System;
using System.Runtime.InteropServices;

namespace WinTrustInterop
{
    // Written for the build: the WINTRUST_DATA field values (wintrust.h) that WinTrustData stores,
    // and the WinVerifyTrust result; none of them was declared in the tree.

    internal enum UiChoice : uint
    {
        All = 1,
        None = 2,
        NoBad = 3,
        NoGood = 4
    }

    internal enum RevocationMode : uint
    {
        None = 0,
        WholeChain = 1
    }

    internal enum TrustChoice : uint
    {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Certificate = 5
    }

    internal enum StateAction : uint
    {
        Ignore = 0,
        Verify = 1,
        Close = 2
    }

    [Flags]
    internal enum ProviderFlags : uint
    {
        RevocationCheckNone = 0x10,
        CacheOnlyUrlRetrieval = 0x1000,
        DisableMd2Md4 = 0x2000
    }

    internal enum TrustContext : uint
    {
        Execute = 0,
        Install = 1
    }

    internal enum TrustResult : uint
    {
        Success = 0
    }

    /// <summary>
    /// WINTRUST_FILE_INFO as WinTrustData takes it: the layout of Native.Interop.NativeStringBuffer,
    /// released through Dispose.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal sealed class SafeTrustFile : Native.Interop.NativeStringBuffer, IDisposable
    {
        public SafeTrustFile(string filePath) : base(filePath)
        {
        }

        public void Dispose()
        {
            ReleaseHandle();
        }
    }
}
