/*
 * Wraps a delegate as an ICommand that runs on a BackgroundWorker and reports back through
 * optional completed and error callbacks. CanExecute is false while the worker runs, and
 * CanExecuteChanged is routed to CommandManager.RequerySuggested, so the requery invalidations
 * issued when work starts and finishes make bound controls enable or disable themselves.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Sollenix.Command
{
	public class AsyncDelegateCommand : ICommand
	{
		private readonly BackgroundWorker asyncTask;

		private readonly Func<bool> canExecutePred;

		public event EventHandler CanExecuteChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				CommandManager.RequerySuggested += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				CommandManager.RequerySuggested -= value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AsyncDelegateCommand(Func<object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
		{
			asyncTask = new BackgroundWorker();
			// Result of the action becomes e.Result, which RunWorkerCompleted hands to the
			// completed callback.
			asyncTask.DoWork += delegate(object s, DoWorkEventArgs e)
			{
				CommandManager.InvalidateRequerySuggested();
				e.Result = action();
			};
			asyncTask.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
			{
				// Exactly one callback can run: completed on success, error on failure; a missing
				// callback for that outcome means nothing is reported.
				if (completed != null && e.Error == null)
				{
					completed(e.Result);
				}
				else if (error != null && e.Error != null)
				{
					error(e.Error);
				}
				CommandManager.InvalidateRequerySuggested();
			};
			canExecutePred = canExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanExecute(object parameter)
		{
			if (canExecutePred != null)
			{
				// The busy check comes first, so the predicate is not evaluated while work is
				// running.
				return !asyncTask.IsBusy && canExecutePred();
			}
			return !asyncTask.IsBusy;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Execute(object parameter)
		{
			// RunWorkerAsync throws InvalidOperationException if the worker is already busy;
			// CanExecute returning false meanwhile keeps bound controls from calling it.
			asyncTask.RunWorkerAsync();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Cancel()
		{
			if (asyncTask.IsBusy)
			{
				asyncTask.CancelAsync();
			}
		}
	}
}
