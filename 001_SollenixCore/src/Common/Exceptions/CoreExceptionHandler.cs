using System;
using System.Runtime.InteropServices;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Interop;

namespace Sollenix.Core.Common.Exceptions
{
    /// <summary>
    /// What the application does with an unhandled exception: a native one reported by a core
    /// library, or a managed one thrown in a callback the core called.
    /// </summary>
    public interface IUnhandledExceptionConfiguration
    {
        void OnUnhandledNativeExceptionFilter(IntPtr pException);

        /// <returns>true when the process must exit</returns>
        bool OnUnhandledManagedException(Exception exception);
    }

    /// <summary>
    /// Hands the unhandled exceptions of the native core libraries and of the managed callbacks
    /// they call to the configured <see cref="IUnhandledExceptionConfiguration"/>.
    /// </summary>
    public static class CoreExceptionHandler
    {
        public const string SetUnhandledExceptionFilterFunctionName = "cyvinix_set_unhandled_exception_filter";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UnhandledExceptionFilter(IntPtr pException);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void SetUnhandledExceptionFilterDelegate(UnhandledExceptionFilter filter);

        private static readonly object SyncRoot = new object();

        // Kept alive as long as the native side may call it.
        private static readonly UnhandledExceptionFilter NativeFilter = OnUnhandledNativeException;

        private static IUnhandledExceptionConfiguration configuration;

        public static void Init(IUnhandledExceptionConfiguration unhandledExceptionConfiguration)
        {
            lock (SyncRoot)
            {
                configuration = unhandledExceptionConfiguration;
            }
        }

        /// <summary>Registers the native exception filter in the library <paramref name="dllName"/>.</summary>
        public static void SetUnhandledExceptionConfiguration(string dllName)
        {
            var functions = new DynamicDllFunctions(dllName);
            functions.GetDelegate<SetUnhandledExceptionFilterDelegate>(SetUnhandledExceptionFilterFunctionName)(NativeFilter);
        }

        /// <summary>
        /// Called where a managed callback caught an exception the native caller can't take.
        /// </summary>
        public static void HandleManagedException(Exception exception)
        {
            Logger.Error("Unhandled exception in a core callback: {0}", exception);
            IUnhandledExceptionConfiguration current;
            lock (SyncRoot)
            {
                current = configuration;
            }

            if (current != null && current.OnUnhandledManagedException(exception))
            {
                Environment.FailFast("Unhandled exception in a core callback", exception);
            }
        }

        private static void OnUnhandledNativeException(IntPtr pException)
        {
            Logger.Error("Unhandled native exception {0}", pException);
            IUnhandledExceptionConfiguration current;
            lock (SyncRoot)
            {
                current = configuration;
            }

            current?.OnUnhandledNativeExceptionFilter(pException);
        }
    }
}
