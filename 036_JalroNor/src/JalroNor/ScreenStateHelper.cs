using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace JalroNor
{
    /// <summary>
    /// Helper class for screen state changes
    /// </summary>
    public static class ScreenStateHelper
    {

        //WM_POWERBROADCAST message must be handled in windows service
        public const int PBT_POWERSETTINGCHANGE = 0x8013;

        /// <summary>
        /// Not readonly because it is passed by ref, which a readonly field would not allow here.
        /// </summary>
        static Guid _monitorPowerStateSetting = new Guid("6fe69556-704a-47a0-8f24-c28d936fda47");        

        [DllImport("User32", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr RegisterPowerSettingNotification(IntPtr handle, ref Guid powerSettingGuid, int flags);

        [DllImport("User32", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static extern bool UnregisterPowerSettingNotification(IntPtr powerSettingHandle);

        /// <summary>
        /// Subscribes application to screen state changes
        /// </summary>
        /// <returns>Subscribe handle that must be manually unregistered using <seealso cref="UnsubscribeFromChanges"/></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr SubscribeOnChanges(IntPtr serviceHandle)
        {
            // Flag 1 marks the handle as a service status handle, so notices arrive through the
            // service control handler. A zero return means failure, and the cause can be read with
            // Marshal.GetLastWin32Error.
            return RegisterPowerSettingNotification(serviceHandle, ref _monitorPowerStateSetting, 1);
        }

        /// <summary>
        /// Unsubscribes from screen monitor state
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnsubscribeFromChanges(IntPtr screenStateNotifyHandle)
        {
            // Pass only a handle returned by SubscribeOnChanges.
            UnregisterPowerSettingNotification(screenStateNotifyHandle);
        }
    }
}
