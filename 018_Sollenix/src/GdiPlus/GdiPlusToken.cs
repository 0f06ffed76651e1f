namespace GdiPlus
{
    using System;
    using System.Runtime.ConstrainedExecution;
    using Microsoft.Win32.SafeHandles;
    using OnCBYvsb3DSDqBK3kaM;
    using Standard;
    using VfVnDqvIr8GDKechmm9;
    using vSfGX3stMJPxFTVLqkr;

    /// <summary>
    /// This class safely wraps the GDI Plus startup token.
    /// </summary>
    internal sealed partial class GdiPlusToken : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Shuts GDI Plus down with the wrapped token
        /// </summary>
        /// <returns>True if the shutdown succeeded</returns>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Zero and minus one count as invalid for this handle type, so this runs only for a
            // token that Startup actually wrapped.
            return GdiPlusNative.GdiplusShutdown(this.handle) == Status.Ok;
        }

        /// <summary>
        /// Starts GDI Plus and wraps the returned token
        /// </summary>
        /// <returns>GDI Plus token</returns>
        public static GdiPlusToken Startup()
        {
            IntPtr token;
            GdiPlusStartupOutput output;
            // On any status other than Ok no handle is created, so nothing will try to shut GDI+
            // down for a failed start.
            if (GdiPlusNative.GdiplusStartup(out token, new GdiPlusStartupInput(), out output) != Status.Ok)
            {
                throw new Exception("Unable to initialize GDI+");
            }

            // From here on the token's lifetime belongs to the safe handle, and ReleaseHandle
            // shuts GDI+ down.
            return new GdiPlusToken(token);
        }
    }
}
