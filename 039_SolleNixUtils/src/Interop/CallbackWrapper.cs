using System;
using System.Runtime.InteropServices;

namespace SolleNix.Utils.Interop
{
    /// <summary>
    /// Provides functionality to call managed C# methods from unmanaged C++ code
    /// </summary>
    /// <typeparam name="TEventStruct">Data structure</typeparam>
    /// <typeparam name="TEventClass">Data object</typeparam>
    internal class CallbackWrapper<TEventStruct, TEventClass> : ICallbackWrapper
        where TEventStruct : struct
        where TEventClass : class, new()
    {
        /// <summary>
        /// Null skips the asynchronous callback entirely, including the struct conversion.
        /// </summary>
        private readonly Action<object, TEventClass> _managedCallbackAction;
        private readonly Func<TEventStruct, TEventClass> _fromNativeObjectFunc;
        private readonly Action<object, TEventStruct> _priorAction;
        /// <summary>
        /// Static per closed generic type, so each TEventStruct/TEventClass pairing needs its own
        /// handler set.
        /// </summary>
        private static Action<Exception> ManagedExceptHandler = null;
        private static object _managedExceptHandlerLock = new object();

        /// <summary>
        /// Creates an instance of CallbackWrapper
        /// </summary>
        /// <param name="managedCallbackAction">Action that method will call back to </param>
        /// <param name="fromNativeObjectFunc">Converter function (from structure to data object)</param>
        /// <param name="priorAction">Action that is called synchronously before the managed callback</param>
        internal CallbackWrapper(Action<object, TEventClass> managedCallbackAction, Func<TEventStruct, TEventClass> fromNativeObjectFunc, Action<object, TEventStruct> priorAction = null)
        {
            _managedCallbackAction = managedCallbackAction;
            _fromNativeObjectFunc = fromNativeObjectFunc;
            _priorAction = priorAction;
        }

        /// <summary>
        /// Specifies a callback function to handle any exceptions occurred.
        /// </summary>
        /// <param name="exceptionHandler">The callback function pointer.</param>
        public static void SetManagedExceptionHandler(Action<Exception> exceptionHandler)
        {
            lock (_managedExceptHandlerLock)
            {
                ManagedExceptHandler = exceptionHandler;
            }
        }

        /// <summary>
        /// Executes the internal action with the specified parameters
        /// </summary>
        /// <param name="sender">Sender who raised the event</param>
        /// <param name="pArgs">Unmanaged structure which represents event data</param>
        /// <param name="pData">Extra data</param>
        public void Invoke(object sender, IntPtr pArgs, IntPtr pData)
        {
            // Runs synchronously on the native calling thread while pArgs is still valid; its
            // exceptions are not caught here.
            if(_priorAction != null)
                _priorAction(sender, (TEventStruct)Marshal.PtrToStructure(pArgs, typeof(TEventStruct)));

            if(_managedCallbackAction != null)
            {
                // The struct is copied out before queuing, because the native memory at pArgs may
                // be gone when the async work runs.
                var eventStruct = (TEventStruct)Marshal.PtrToStructure(pArgs, typeof(TEventStruct));
                InternalWindow.InvokeAsynchronously(v =>
                {
                    try
                    {
                        // Conversion runs inside the try, so a failing converter is also routed to
                        // the exception handler.
                        _managedCallbackAction(sender, _fromNativeObjectFunc(eventStruct));
                    }
                    catch (Exception ex)
                    {
                        // With no handler set the exception is swallowed, keeping it from escaping
                        // the asynchronous work.
                        HandleManagedException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Passes the exception to the managed exception handler, if one is set
        /// </summary>
        /// <param name="exception">Exception occurred in the managed callback</param>
        private static void HandleManagedException(Exception exception)
        {
            Action<Exception> handler;
            // The handler is copied under the lock and invoked outside it, so a slow handler does
            // not block SetManagedExceptionHandler.
            lock (_managedExceptHandlerLock)
            {
                handler = ManagedExceptHandler;
            }

            if (handler != null)
            {
                handler(exception);
            }
        }
    }
}
