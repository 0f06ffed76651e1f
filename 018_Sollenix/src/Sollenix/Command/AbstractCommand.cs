/*
 * Base for WPF commands: subclasses supply Execute and CanExecute and call RaiseCanExecuteChanged
 * when their availability changes. Subscriptions to CanExecuteChanged live in a private delegate
 * field. That field is updated by a lock-free compare-and-swap loop, so concurrent adds and
 * removes do not overwrite each other. Raising is marshalled onto the application dispatcher and
 * skipped when there is no current Application.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace Sollenix.Command
{
    public abstract class AbstractCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add
            {
                EventHandler oldHandler = _onCanExecuteChanged;
                EventHandler newHandler;
                EventHandler original;
                // CompareExchange returns the value it actually found, so a mismatch means another
                // thread changed the field meanwhile. The loop then retries with that newer value.
                do {
                    newHandler = (oldHandler == null) ? value : (EventHandler)Delegate.Combine(oldHandler, value);
                    original = oldHandler;
                } while((oldHandler = Interlocked.CompareExchange(ref _onCanExecuteChanged, newHandler, original)) != original);
            }
            remove
            {
                EventHandler oldHandler = _onCanExecuteChanged;
                EventHandler newHandler;
                EventHandler original;
                do {
                    // Delegate.Remove yields null once the last handler is gone, so the field
                    // returns to null.
                    newHandler = (EventHandler)Delegate.Remove(oldHandler, value);
                    original = oldHandler;
                } while((oldHandler = Interlocked.CompareExchange(ref _onCanExecuteChanged, newHandler, original)) != original);
            }
        }
        private EventHandler _onCanExecuteChanged;

        public abstract void Execute(object parameter);
        public abstract bool CanExecute(object parameter);

        protected void RaiseCanExecuteChanged()
        {
            if(System.Windows.Application.Current == null)
            {
                return;
            }
            if(!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous: the calling thread waits until the handlers have run on
                // the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(RaiseCanExecuteChanged));
                return;
            }
            EventHandler h = _onCanExecuteChanged;
            if(h != null)
                _onCanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
