/*
 * Owns a GDI+ session token as a safe handle: Initialize starts GDI+ and wraps the returned token,
 * and releasing the handle shuts that session down.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using App.Interop.Geometry;
using Microsoft.Win32.SafeHandles;

namespace App.Graphics
{
    internal sealed partial class GdiplusHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // Returns true only when shutdown reports Ok, so any other status tells the SafeHandle
            // the release failed.
            return (NativeGdiPlus.GdiplusShutdown(handle) == Standard.Status.Ok);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GdiplusHandle Initialize()
        {
            Span output;
            IntPtr token;
            // Any nonzero startup status throws before a handle is created, so no token is wrapped
            // on failure.
            if (NativeGdiPlus.GdiplusStartup(out token, new StartupInput(), out output) != 0)
            {
                throw new Exception("Unable to initialize GDI+");
            }
            return new GdiplusHandle(token);
        }
    }
}
