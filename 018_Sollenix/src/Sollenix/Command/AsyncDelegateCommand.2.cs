/*
 * Runs a delegate on a BackgroundWorker and reports its result or exception through optional
 * callbacks. The worker's busy state drives CanExecute, and a requery is requested when work
 * starts and again when it ends, so bound controls disable and then re-enable.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace Sollenix.Command
{
	public class AsyncDelegateCommand<T> : ICommand where T : class
	{
		readonly Func<bool> _canExecute;
		readonly BackgroundWorker _worker;

		public AsyncDelegateCommand(Func<T, object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null, CultureInfo culture = null)
		{
			_worker = new BackgroundWorker();
			_worker.DoWork += (s, e) =>
			{
				CommandManager.InvalidateRequerySuggested();
				// An argument that is not a T arrives as null.
				e.Result = action(e.Argument as T);
			};

			_worker.RunWorkerCompleted += (s, e) =>
			{
				if (e.Error == null)
				{
					if (completed != null)
						completed(e.Result);
				}
				else
				{
					if (error != null)
						error(e.Error);
				}

				CommandManager.InvalidateRequerySuggested();
			};

			_canExecute = canExecute;
		}

		bool ICommand.CanExecute(object parameter)
		{
			return CanExecute(parameter as T);
		}

		void ICommand.Execute(object parameter)
		{
			Execute(parameter as T);
		}

		public bool CanExecute(T parameter)
		{
			if (_canExecute == null)
				return !_worker.IsBusy;

			return !_worker.IsBusy && _canExecute();
		}

		/// <summary>
		/// Call only while CanExecute is true, because BackgroundWorker throws if RunWorkerAsync is
		/// called while it is busy.
		/// </summary>
		public void Execute(T parameter)
		{
			_worker.RunWorkerAsync(parameter);
		}

		public void Cancel()
		{
			if (_worker.IsBusy)
				_worker.CancelAsync();
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
	}
}
