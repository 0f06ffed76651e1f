/*
 * Starts GDI+ and keeps its startup token in a safe handle, so releasing the handle shuts GDI+
 * down with that same token.
 */
using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace GdiPlusInterop;

internal sealed partial class GdiPlusStartupHandle : SafeHandleZeroOrMinusOneIsInvalid
{
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
    protected override bool ReleaseHandle()
    {
        // Release succeeds only when shutdown returns Ok.
        return Standard.NativeMethods.GdiplusShutdown(handle) == Standard.Status.Ok;
    }

    public static GdiPlusStartupHandle Start()
    {
        IntPtr startupToken = default;
        var input = new Standard.GdiplusStartupInput();
        Standard.GdiplusStartupOutput output;

        var error = Standard.NativeMethods.GdiplusStartup(out startupToken, input, out output);
        // Any status other than Ok throws, so no handle is created when startup fails.
        return error != Standard.Status.Ok ? throw new Exception("Unable to initialize GDI+") : new GdiPlusStartupHandle(startupToken);
    }
}
