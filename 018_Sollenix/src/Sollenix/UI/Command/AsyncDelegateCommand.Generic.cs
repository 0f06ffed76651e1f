using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using Sollenix.Commons.Utils;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// Wraps generic delegates as ICommand object
    /// </summary>
    /// <typeparam name="T">Type parameter</typeparam>
    public class AsyncDelegateCommand<T> : IDisposable, ICommand
        where T : class
    {
        private readonly Func<bool> canExecute;
        private long cancelRequests;
        private readonly BackgroundWorker worker2 = new BackgroundWorker();

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncDelegateCommand"/> class.
        /// </summary>
        /// <param name="action">The action to run when the command is executed.</param>
        /// <param name="canExecute">The function it determines wheter the action can be executed.</param>
        public AsyncDelegateCommand(Func<T, object> action, Func<bool> canExecute = null, Action<object> completed = null, Action<Exception> error = null)
        {
            worker2.DoWork += (s, e) =>
            {
                CommandManager.InvalidateRequerySuggested();
                // An argument that is not a T reaches the action as null instead of throwing.
                e.Result = action(e.Argument as T);
            };

            worker2.RunWorkerCompleted += (s, e) =>
            {
                // Each completion uses up one pending cancel request and discards that run's
                // result and error.
                if (Interlocked.Read(ref cancelRequests) > 0)
                {
                    // continue cancel
                    Interlocked.Decrement(ref cancelRequests);
                    return;
                }

                // Error is checked first because reading e.Result after a failed job throws.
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

                // IsBusy is already false here, so bound controls re-enable the command.
                CommandManager.InvalidateRequerySuggested();
            };

            // CancelAsync throws InvalidOperationException unless this is set.
            worker2.WorkerSupportsCancellation = true;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed,
        /// this object can be set to null.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter) => CanExecute(parameter as T);


        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed,
        /// this object can be set to null.</param>
        public void Execute(object parameter) => Execute(parameter as T);

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed,
        /// this object can be set to null.</param>
        /// <returns></returns>
        public bool CanExecute(T parameter)
        {
            if (canExecute != null)
            {
                // The busy check comes first because RunWorkerAsync throws during an active run,
                // and the predicate is skipped while busy.
                return !worker2.IsBusy && canExecute();
            }

            return !worker2.IsBusy;
        }
        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed,
        /// this object can be set to null.</param>
        public void Execute(T parameter)
        {
            // The parameter becomes e.Argument for the job; completion handlers run on the context
            // captured by this call.
            worker2.RunWorkerAsync(parameter);
        }

        /// <summary>
        /// Cancel pending and async call
        /// </summary>
        public void Cancel()
        {
            // An idle call is ignored so that no stray request discards a later run's outcome.
            if (!worker2.IsBusy)
            {
                return;
            }

            Interlocked.Increment(ref cancelRequests);
            // The job is not interrupted; the counter only makes its result and error ignored when
            // it finishes.
            worker2.CancelAsync();
        }


        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                worker2.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so Dispose never throws from here.
                Logger.Warn("Error on dispose generic async command: {0}.", ex);
            }
        }
    }
}
