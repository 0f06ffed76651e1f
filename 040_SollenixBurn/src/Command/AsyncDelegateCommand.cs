/*
 * Runs a delegate as a WPF command on a BackgroundWorker so the caller's thread stays free.
 * Execute starts the worker, and the result or exception goes to the completed or error callback.
 * CanExecute reports false while the worker is busy, so bound controls disable themselves during a
 * run. CommandManager is asked to re-query at the start and end of each run. The generic variant
 * also passes the command parameter, cast to T, into the delegate.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace Sollenix.Burn.Command
{
    public class AsyncDelegateCommand : ICommand
    {
        readonly Func<bool> m_CanExecute;
        readonly BackgroundWorker m_Worker = new BackgroundWorker();

        public AsyncDelegateCommand(Func<object> action, Func<bool> canExecute = null,
            Action<object> completed = null, Action<Exception> error = null,
            CultureInfo culture = null)
        {
            m_Worker.DoWork +=delegate(object s, DoWorkEventArgs e)
                              {
                                  // Prompts a re-query so bound controls pick up that IsBusy is
                                  // now true.
                                  CommandManager.InvalidateRequerySuggested();
                                  e.Result = action();
                              };
            m_Worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
                                           {
                                               // Only one callback fires: an exception thrown by
                                               // action arrives here as e.Error instead of
                                               // propagating, and with no error handler it is
                                               // dropped.
                                               if (completed != null && e.Error == null)
                                               {
                                                   completed(e.Result);
                                               }
                                               if (error != null && e.Error != null)
                                               {
                                                   error(e.Error);
                                               }
                                               // Re-queries once IsBusy is false again, so controls
                                               // re-enable after the run.
                                               CommandManager.InvalidateRequerySuggested();
                                           };
            m_CanExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Busy always wins: while a run is in progress the result is false even if canExecute
            // returns true, and with no canExecute the result is just whether the worker is idle.
            return m_CanExecute != null ? !m_Worker.IsBusy && m_CanExecute() : !m_Worker.IsBusy;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // RunWorkerAsync throws if a run is still in progress, so callers rely on CanExecute
            // to avoid a second start.
            m_Worker.RunWorkerAsync();
        }

        public void Cancel()
        {
            // Does nothing when no run is in progress.
            if (m_Worker.IsBusy)
            {
                m_Worker.CancelAsync();
            }
        }
    }

    public class AsyncDelegateCommand<T> : ICommand where T : class
    {
        readonly Func<bool> m_CanExecute;
        readonly BackgroundWorker m_Worker = new BackgroundWorker();

        public AsyncDelegateCommand(Func<T, object> action, Func<bool> canExecute = null,
            Action<object> completed = null, Action<Exception> error = null,
            CultureInfo culture = null)
        {
            m_Worker.DoWork += delegate(object s, DoWorkEventArgs e)
                              {
                                  CommandManager.InvalidateRequerySuggested();
                                  // An argument that is not a T becomes null here, for example a
                                  // string passed to a command typed on Uri.
                                  e.Result = action(e.Argument as T);
                              };
            m_Worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
                                           {
                                               if (completed != null && e.Error == null)
                                               {
                                                   completed(e.Result);
                                               }
                                               if (error != null && e.Error != null)
                                               {
                                                   error(e.Error);
                                               }
                                               CommandManager.InvalidateRequerySuggested();
                                           };
            m_CanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            // The explicit ICommand members send WPF bindings to the typed overloads, and a
            // parameter of another type reaches Execute as null.
            Execute(parameter as T);
        }

        public bool CanExecute()
        {
            return m_CanExecute != null ? !m_Worker.IsBusy && m_CanExecute() : !m_Worker.IsBusy;
        }

        public void Execute(T parameter)
        {
            m_Worker.RunWorkerAsync(parameter);
        }

        public void Cancel()
        {
            if (m_Worker.IsBusy)
            {
                m_Worker.CancelAsync();
            }
        }
    }
}
