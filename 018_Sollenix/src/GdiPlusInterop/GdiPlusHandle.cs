/*
 * Wraps a GDI+ session token in a safe handle so the runtime frees it. CreateHandle passes a new
 * GlPn911Iy2UuAfmQsWQ to yiUPJqHbdH, throws unless the status is Ok, and gives the resulting token
 * to the private constructor. ReleaseHandle later hands that stored token to MjiPzrfY7j.
 */
namespace GdiPlusInterop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Safe handle for a GDI+ session token.
    /// </summary>
    internal sealed class GdiPlusHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GdiPlusHandle(IntPtr token) : base(true)
        {
            // base(true) marks the token as owned, so ReleaseHandle runs when the handle is
            // disposed or finalized, unless the value is zero or -1.
            this.handle = token;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Returning false when the status is not Ok tells the runtime that the release failed.
            return wyYXfQKh6k4TR5EbRua.NX9e5XKi3vUNvIFrQYZ.MjiPzrfY7j(handle) == Standard.Status.Ok;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GdiPlusHandle CreateHandle()
        {
            IntPtr token;
            iNiAtM1ngOXiRxsh84I.XnutBH1XxNF5HCfYDev output;
            // A handle object is created only when the status is Ok, so a failed call leaves
            // nothing to release.
            if (wyYXfQKh6k4TR5EbRua.NX9e5XKi3vUNvIFrQYZ.yiUPJqHbdH(out token, new VOj81M1dZcwO13kfO9V.GlPn911Iy2UuAfmQsWQ(), out output) != Standard.Status.Ok)
            {
                throw new Exception("Unable to initialize GDI+");
            }

            return new GdiPlusHandle(token);
        }
    }
}
