using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using Sollenix.Commons.Utils;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// Wraps delegates as ICommand objects
    /// </summary>
    public class AsyncDelegateCommand : ICommand, IDisposable
    {
        private readonly Func<bool> canExecute2;
        private long cancelRequests2;
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncDelegateCommand"/> class.
        /// </summary>
        /// <param name="action">The action to run when the command is executed.</param>
        /// <param name="canExecute">The function it determines wheter the action can be executed.</param>
        /// <param name="completed">The action which will be executed on the UI thread when job completed.</param>
        /// <param name="error">The action which will be executed whith Exception as parameter when job throws exception.</param>
        public AsyncDelegateCommand(Func<object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
        {
            worker.DoWork += (s, e) =>
            {
                CommandManager.InvalidateRequerySuggested();
                // Exceptions thrown by the action are caught by BackgroundWorker and arrive as
                // e.Error in the completed handler; they do not propagate here.
                e.Result = action();
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Each completion uses up one pending cancel request and drops both the result and
                // the error of that run.
                if (Interlocked.Read(ref cancelRequests2) > 0)
                {
                    // continue cancel
                    Interlocked.Decrement(ref cancelRequests2);
                    return;
                }

                // Error is checked before Result because reading e.Result after a failed job
                // throws.
                if (completed != null && e.Error == null)
                {
                    // new value
                    completed(e.Result);
                }

                if (error != null && e.Error != null)
                {
                    // have error
                    error(e.Error);
                }

                // IsBusy is already false here, so this re-query lets bound controls enable the
                // command again.
                CommandManager.InvalidateRequerySuggested();
            };

            // Without this, CancelAsync throws InvalidOperationException.
            worker.WorkerSupportsCancellation = true;
            canExecute2 = canExecute;
        }

        #region ICommand members

        /// <summary>
        /// Indicates whether the async delegate can execute
        /// </summary>
        /// <param name="parameter">This parameter is unused</param>
        /// <returns>Whether the command can be executed or not</returns>
        public bool CanExecute(object parameter)
        {
            if (canExecute2 != null)
            {
                // RunWorkerAsync throws while a run is active, so IsBusy must be false; the user
                // predicate is not called while busy.
                return !worker.IsBusy && canExecute2();
            }

            return !worker.IsBusy;
        }

        /// <summary>
        /// Notification that whether the command can be executed has been updated
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// Execute the action
        /// </summary>
        /// <param name="parameter">This parameter is unused</param>
        public void Execute(object parameter)
        {
            // Completion handlers run on the context captured here, which is the UI thread when
            // invoked from it.
            worker.RunWorkerAsync();
        }

        #endregion

        /// <summary>
        /// Cancel pending and async call
        /// </summary>
        public void Cancel()
        {
            // Ignoring idle calls keeps a leftover request from discarding the next run's outcome.
            if (!worker.IsBusy)
            {
                return;
            }

            // The action never checks CancellationPending, so the job still runs to the end, and
            // this counter makes its outcome ignored.
            Interlocked.Increment(ref cancelRequests2);
            worker.CancelAsync();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                worker.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Warn("Error on dispose async command: {0}.", ex);
            }
        }
    }
}
