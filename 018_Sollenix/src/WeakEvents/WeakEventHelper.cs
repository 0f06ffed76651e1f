/*
 * Keeps handler delegates as WeakReference entries in a caller-owned list, so that holding them
 * here does not by itself keep them alive. Callers create and extend the list through
 * AddWeakHandler, which can allocate it through the ref parameter. RaiseWeakHandlers and
 * RemoveWeakHandler both prune entries whose target has been collected. AttachRequerySuggested and
 * DetachRequerySuggested forward the live entries to CommandManager.RequerySuggested.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Input;
#endregion

namespace WeakEvents
{
    /// <summary>
    /// An event manager for request-suggested.
    /// </summary>
    internal class WeakEventHelper
    {
        #region Methods
        // Methods
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RaiseWeakHandlers(List<WeakReference> handlers)
        {
            if (handlers != null)
            {
                // Sized to the full list because the number of live handlers is not known until
                // the scan ends; only the first count slots are used.
                EventHandler[] handlersArray = new EventHandler[handlers.Count];
                int count = 0;
                // Walks backwards so RemoveAt does not shift entries not yet visited. For [A,
                // dead, B] the order is B kept, dead removed, then A kept, giving array [B, A].
                // Handlers therefore run in reverse order of registration.
                for (int i = handlers.Count - 1; i >= 0; i--)
                {
                    WeakReference reference = handlers[i];
                    EventHandler handler = reference.Target as EventHandler;
                    if (handler == null)
                    {
                        handlers.RemoveAt(i);
                    }
                    else
                    {
                        handlersArray[count] = handler;
                        count++;
                    }
                }
                // Invokes from the snapshot array rather than the list, so a handler that adds or
                // removes entries during the call does not disturb this loop.
                for (int j = 0; j < count; j++)
                {
                    EventHandler handler2 = handlersArray[j];
                    // Every handler receives a null sender and EventArgs.Empty.
                    handler2(null, EventArgs.Empty);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AttachRequerySuggested(List<WeakReference> handlers)
        {
            if (handlers != null)
            {
                foreach (WeakReference reference in handlers)
                {
                    EventHandler handler = reference.Target as EventHandler;
                    if (handler != null)
                    {
                        // Only handlers still alive are subscribed; entries whose target was
                        // collected are skipped but left in the list.
                        CommandManager.RequerySuggested += handler;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DetachRequerySuggested(List<WeakReference> handlers)
        {
            if (handlers != null)
            {
                foreach (WeakReference reference in handlers)
                {
                    EventHandler handler = reference.Target as EventHandler;
                    if (handler != null)
                    {
                        CommandManager.RequerySuggested -= handler;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddWeakHandler(ref List<WeakReference> handlers, object handler)
        {
            // A size of -1 means no capacity hint, so a new list gets the default capacity.
            AddWeakHandler(ref handlers, handler, -1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddWeakHandler(ref List<WeakReference> handlers, object handler, int defaultListSize)
        {
            if (handlers == null)
            {
                // The capacity applies only when the list is created here; an existing list is
                // appended to unchanged.
                handlers = ((defaultListSize > 0) ? new List<WeakReference>(defaultListSize) : new List<WeakReference>());
            }
            handlers.Add(new WeakReference(handler));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RemoveWeakHandler(List<WeakReference> handlers, object e)
        {
            if (handlers != null)
            {
                for (int i = handlers.Count - 1; i >= 0; i--)
                {
                    WeakReference reference = handlers[i];
                    EventHandler handler = reference.Target as EventHandler;
                    // Removes every entry equal to e by delegate equality, so duplicates all go.
                    // Entries whose target was collected are also removed along the way.
                    if ((handler == null) || ((Delegate) handler == (Delegate) e))
                    {
                        handlers.RemoveAt(i);
                    }
                }
            }
        }
        #endregion
    }
}
