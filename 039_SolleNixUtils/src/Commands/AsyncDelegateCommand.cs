using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;

namespace SolleNix.Utils.Commands
{
    /// <summary>
    /// Async command with specified arguments type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AsyncDelegateCommand<T> : ICommand, IDisposable where T : class
    {
		#region Fields

		private readonly Func<bool> canExecuteFunc;

		/// <summary>
		/// Command is executing now
		/// </summary>
		private long runningCount;

		/// <summary>
		/// Current background task
		/// </summary>
		private readonly BackgroundWorker worker2;

		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action">Action to execute in worker thread</param>
        /// <param name="canExecute">Function that returns result of command executing availability</param>
        /// <param name="completed">Action to execute when worker thread completes</param>
        /// <param name="error">Action to execute when worker thread failed with an error</param>
        public AsyncDelegateCommand(Func<T, object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
        {
			worker2 = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            // Runs on a thread-pool thread, and an exception thrown by the action is captured into
            // e.Error instead of propagating. Because T is a reference type, a null argument casts
            // to null.
            worker2.DoWork += (s, e) => e.Result = action((T)e.Argument);
	        // Raised on the synchronization context that called RunWorkerAsync, which is the UI
	        // thread when WPF executes the command.
	        worker2.RunWorkerCompleted += (s, e) =>
	        {
	            // The counter is set to zero rather than decremented, so it is cleared however
	            // many Execute calls raised it, and before either callback runs.
	            Interlocked.Exchange(ref runningCount, 0);
                worker2.Dispose();
                // Error is tested first because reading e.Result throws when the work failed. Only
                // one callback runs, and with no error callback the exception is dropped.
                if (e.Error == null) { if (completed != null) completed(e.Result); }
                else { if (error != null) error(e.Error); }
	        };
            canExecuteFunc = canExecute;
        }

		#region Implementation of ICommand interface

		/// <summary>
		/// Determines if command can be executed
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanExecute(T parameter)
        {
            // All three must hold: no counted run, the caller's predicate (absent means true), and
            // an idle worker.
            return (Interlocked.Read(ref runningCount) == 0 && (canExecuteFunc == null || canExecuteFunc()) && worker2.IsBusy == false);
        }

        /// <summary>
        /// Executes command on specified target
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(T parameter)
        {
            // Execute does not consult CanExecute. RunWorkerAsync throws InvalidOperationException
            // if the worker is still busy.
            Interlocked.Increment(ref runningCount);
            worker2.RunWorkerAsync(parameter);
        }

		/// <summary>
		/// Cancels command
		/// </summary>
		public void Cancel()
		{
			// CancelAsync only sets CancellationPending; the running action is not interrupted.
			worker2.CancelAsync();
		}

		#endregion

		#region Implementation of ICommand

        /// <summary>
        /// Occures when CanExecute result changed
        /// </summary>
	    public event EventHandler CanExecuteChanged;

		#region Untyped implementation of ICommand interface

        /// <summary>
        /// Determines if command can be executed
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
		public bool CanExecute(object parameter)
		{
			// A parameter of another type throws InvalidCastException.
			return CanExecute((T)parameter);
		}

        /// <summary>
        /// Executes command on specified target
        /// </summary>
        /// <param name="parameter"></param>
		public void Execute(object parameter)
		{
			Execute((T)parameter);
		}

		#endregion

		#endregion

		#region IDisposable

	    /// <summary>
	    /// The worker is also disposed after every completed run.
	    /// </summary>
	    public void Dispose()
	    {
			worker2.Dispose();
	    }

		#endregion
	}

	/// <summary>
	/// Async command
	/// </summary>
	public class AsyncDelegateCommand : ICommand, IDisposable
	{
		#region Fields

		private readonly Func<bool> canExecuteFunc2;

		/// <summary>
		/// Command is executing now
		/// </summary>
		private long runningCount2;

		/// <summary>
		/// Current background task
		/// </summary>
		private readonly BackgroundWorker worker;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="action">Action to execute in worker thread</param>
		/// <param name="canExecute">Function that returns result of command executing availability</param>
		/// <param name="completed">Action to execute when worker thread completes</param>
		/// <param name="error">Action to execute when worker thread failed with an error</param>
	    public AsyncDelegateCommand(Func<object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
	    {
		    worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
		    worker.DoWork += (s, e) => { e.Result = action(); };
		    worker.RunWorkerCompleted += (s, e) =>
		    {
                // reset running counter
				Interlocked.Exchange(ref runningCount2, 0);
				// release current worker
				worker.Dispose();
			    // Reading e.Result throws when the work failed, so Error is tested first.
			    if (e.Error == null) { if (completed != null) completed(e.Result); }
			    else { if (error != null) error(e.Error); }
		    };
		    canExecuteFunc2 = canExecute;
	    }

		#region Implementation of ICommand interface

		/// <summary>
		/// Determines if command can be executed
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanExecute(object parameter)
		{
		    return (Interlocked.Read(ref runningCount2) == 0 && (canExecuteFunc2 == null || canExecuteFunc2()) && worker.IsBusy == false);
	    }

        /// <summary>
        /// Occures when CanExecute result changed
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executes command on specified target
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            Interlocked.Increment(ref runningCount2);
            // The command parameter is ignored because the action takes no argument.
            worker.RunWorkerAsync();
        }

		/// <summary>
		/// Cancels command
		/// </summary>
		public void Cancel()
		{
			worker.CancelAsync();
		}

        /// <summary>
        /// Disposes resources
        /// </summary>
        public void Dispose()
        {
            worker.Dispose();
        }

		#endregion
	}
}
