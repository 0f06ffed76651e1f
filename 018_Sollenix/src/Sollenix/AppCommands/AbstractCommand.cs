/*
 * Provides a base for WPF commands that keep their own CanExecuteChanged subscriber list instead
 * of relying on CommandManager. Subscribers are added and removed without locks, and subclasses
 * supply Execute and CanExecute, then call RaiseCanExecuteChanged whenever their availability
 * changes so bound controls re-query it on the UI thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Sollenix.AppCommands
{
	public abstract class AbstractCommand : ICommand
	{
		private EventHandler _canExecuteChanged;

		public event EventHandler CanExecuteChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				// Compare-and-swap loop: the combined delegate is stored only if the field still
				// holds the value read; otherwise another thread changed it, and the loop retries
				// with that newer value so no concurrent subscription is lost.
				EventHandler eventHandler = _canExecuteChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _canExecuteChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				// Same retry loop as add, removing the handler instead of combining it.
				EventHandler eventHandler = _canExecuteChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _canExecuteChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AbstractCommand()
		{
		}

		public abstract void Execute(object parameter);

		public abstract bool CanExecute(object parameter);

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void RaiseCanExecuteChanged()
		{
			// With no running Application there is no dispatcher to raise on, so the notification
			// is dropped.
			Application application = Application.Current;
			if (application == null)
			{
				return;
			}
			System.Windows.Threading.Dispatcher dispatcher = application.Dispatcher;
			if (!dispatcher.CheckAccess())
			{
				// Runs this same method synchronously on the dispatcher thread, where CheckAccess
				// succeeds and the event is raised there.
				dispatcher.Invoke(new Action(RaiseCanExecuteChanged), new object[0]);
				return;
			}
			// The field is null when nobody has subscribed.
			if (_canExecuteChanged != null)
			{
				_canExecuteChanged(this, new EventArgs());
			}
		}
	}
}
