/*
 * Managed mirror of a native trust-verification data block whose field order matches the WinTrust
 * WINTRUST_DATA layout. The constructor fills in fixed settings and copies the caller's file-info
 * struct into unmanaged CoTaskMem memory, keeping the pointer. Release frees that memory and must
 * be called once the native call no longer needs it.
 */
using System;
using System.Runtime.InteropServices;

namespace WinTrustInterop
{
    /// <summary>
    /// Sequential layout keeps the declaration order the native side expects, and Unicode makes
    /// urlReference marshal as a wide string; reordering fields breaks the layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class NativeStructure
    {
        uint structSize;

        IntPtr policyCallbackData;

        IntPtr sipClientData;

        PGf5j90T0O0VjDHTwX.RevisionKind uiChoice;

        /// <summary>
        /// The constructor does not set this field, stateAction, urlReference or uiContext, so they
        /// keep their zero or null defaults.
        /// </summary>
        HojibMKgls7o0sxqiC.OwnerKind revocationChecks;

        AeMpkoZHcXH0vB7lqa.CategoryKind unionChoice;

        IntPtr fileInfoPointer;

        EhPHX4Eg4C57fA9OtG.ModeKind stateAction;

        IntPtr stateData;

        string urlReference;

        iKeXvVov5fLgoP2FBW.AttributeFlags providerFlags;

        pMyrpCXWTPPPK3UmPK.PolicyKind uiContext;

        public NativeStructure(d2RbpXDVRiyfCLnCtq.ServiceHandle fileInfo)
        {
            // Marshaled size of the whole class, used by the native side to recognise the
            // structure.
            structSize = (uint)(Marshal.SizeOf(typeof(NativeStructure)));
            policyCallbackData = IntPtr.Zero;
            sipClientData = IntPtr.Zero;
            uiChoice = PGf5j90T0O0VjDHTwX.RevisionKind.None;
            unionChoice = AeMpkoZHcXH0vB7lqa.CategoryKind.File;
            stateData = IntPtr.Zero;
            // Turns off revocation checks and limits URL retrieval to the cache, so verification
            // makes no network lookups.
            providerFlags = iKeXvVov5fLgoP2FBW.AttributeFlags.RevocationCheckNone |
                            iKeXvVov5fLgoP2FBW.AttributeFlags.CacheOnlyUrlRetrieval;

            // True for version 6.2 and later, or 6.1 with a non-empty service pack string; 6.1
            // with an empty string does not get the flag.
            if (Environment.OSVersion.Version.Major > 6 ||
                (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1) ||
                (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1 &&
                 !String.IsNullOrEmpty(Environment.OSVersion.ServicePack)))
            {
                providerFlags |= iKeXvVov5fLgoP2FBW.AttributeFlags.DisableMd2Md4;
            }

            fileInfoPointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(d2RbpXDVRiyfCLnCtq.ServiceHandle)));
            // fDeleteOld is false because the block was just allocated and holds nothing to free.
            Marshal.StructureToPtr(fileInfo, fileInfoPointer, false);
        }
        /// <summary>
        /// Zeroing the pointer after freeing makes a second Release do nothing.
        /// </summary>
        public void Release()
        {
            if (fileInfoPointer != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(fileInfoPointer);
                fileInfoPointer = IntPtr.Zero;
            }
        }

        internal static NativeStructure Current;
    }
}
