/*
 * Exposes a COM-visible class with a fixed CLSID that implements INotificationActivationCallback
 * and IDisposable, keeping its registration cookie, services object and activation handler in
 * static fields shared by every instance.
 */
namespace SolleNix.Utils.Windows
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients reach the object only
    /// through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("23A5B06E-20BB-4E7E-A0AC-6982ED6A6041")]
    [ComSourceInterfaces(typeof(INotificationActivationCallback))]
    public class NotificationActivator : INotificationActivationCallback, IDisposable
    {
        /// <summary>
        /// A value of -1 is the starting cookie, before any registration.
        /// </summary>
        private static int _registrationCookie = -1;
        private static RegistrationServices _regSvc;
        private static Action<string> _onActivated;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetActivationHandler(Action<string> activationHandler)
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Activate(string appUserModelId, string invokedArgs, NOTIFICATION_USER_INPUT_DATA[] data, uint dataCount)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialize()
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }
    }
}
