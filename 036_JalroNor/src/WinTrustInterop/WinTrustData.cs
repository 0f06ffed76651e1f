/*
 * Builds the managed form of the structure WinVerifyTrust reads, laid out sequentially so its
 * fields are marshaled in declaration order. The constructor fills the size and choice fields,
 * picks provider flags from the operating system version, and copies the given SafeTrustFile into
 * native memory whose pointer is stored in fileInfo. That buffer belongs to the instance until
 * ReleaseNative frees it, so callers must call ReleaseNative once the trust call has finished.
 */
namespace WinTrustInterop
{
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::
        System.Runtime.InteropServices.CharSet.Unicode)]
    internal class WinTrustData
    {
        private uint structSize;
        private nint policyCallbackData;
        private nint sipClientData;
        private UiChoice uiChoice;
        private RevocationMode revocationChecks;
        private TrustChoice unionChoice;
        private nint fileInfo;
        private StateAction stateAction;
        private nint stateData;
        [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        private string urlReference;
        private ProviderFlags providerFlags;
        private TrustContext uiContext;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WinTrustData(SafeTrustFile o)
        {
            // Records the marshaled size of this class, which the native side reads to know how
            // much of the structure it was given.
            this.structSize = (uint)global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinTrustData));
            this.policyCallbackData = global::System.IntPtr.Zero;
            this.sipClientData = global::System.IntPtr.Zero;
            this.uiChoice = UiChoice.None;
            this.unionChoice = TrustChoice.File;
            this.stateData = global::System.IntPtr.Zero;
            this.providerFlags = ProviderFlags.RevocationCheckNone | ProviderFlags.CacheOnlyUrlRetrieval;
            // Adds DisableMd2Md4 when the major version is above 6, for 6.x with a minor version
            // above 1, and for 6.1 only when a service pack string is present; for example 6.0, or
            // 6.1 with an empty ServicePack, gets no such flag, while 10.0 does.
            if (global::System.Environment.OSVersion.Version.Major > 6)
            {
                this.providerFlags |= ProviderFlags.DisableMd2Md4;
            }
            else
            {
                if (global::System.Environment.OSVersion.Version.Major == 6)
                {
                    if (global::System.Environment.OSVersion.Version.Minor > 1)
                    {
                        this.providerFlags |= ProviderFlags.DisableMd2Md4;
                    }
                    else
                    {
                        if (global::System.Environment.OSVersion.Version.Minor == 1)
                        {
                            if (!string.IsNullOrEmpty(global::System.Environment.OSVersion.ServicePack))
                            {
                                this.providerFlags |= ProviderFlags.DisableMd2Md4;
                            }
                        }
                    }
                }
            }
            // Allocates a CoTaskMem block sized to the marshaled SafeTrustFile and copies the
            // object into it; false means no old contents are freed first, since the block is
            // freshly allocated.
            this.fileInfo = AllocateNative(global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(
                SafeTrustFile)));
            global::System.Runtime.InteropServices.Marshal.StructureToPtr(o, this.fileInfo, false);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReleaseNative()
        {
            // Frees the block only when the pointer is nonzero and then resets it to zero, so a
            // second call does nothing.
            if (!IsSameHandle(this.fileInfo, global::System.IntPtr.Zero))
            {
                global::System.Runtime.InteropServices.Marshal.FreeCoTaskMem(this.fileInfo);
                this.fileInfo = global::System.IntPtr.Zero;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static nint AllocateNative(int o)
        {
            return global::System.Runtime.InteropServices.Marshal.AllocCoTaskMem(o);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsSameHandle(global::System.IntPtr o, nint s)
        {
            return o == s;
        }
    }
}
