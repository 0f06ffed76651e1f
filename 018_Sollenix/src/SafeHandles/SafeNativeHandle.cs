/*
 * Owns a native handle and treats 0 and -1 as invalid. Releasing it passes the handle to
 * AXmHVpL4KM and returns that call's result.
 */
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;

namespace SafeHandles;

internal sealed class SafeNativeHandle : SafeHandleZeroOrMinusOneIsInvalid
{
  private SafeNativeHandle()
    : base(true)
  {
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  protected override bool ReleaseHandle()
  {
    return gYnsa90hmDSp5HcTODQ.yeOlmT0UbJnwrDeoqar.AXmHVpL4KM(handle);
  }
}
