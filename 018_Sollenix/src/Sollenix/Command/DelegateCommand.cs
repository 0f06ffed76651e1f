using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using WeakEvents;

namespace Sollenix.Command
{
    /// <summary>
    /// Delegate Command with support for a generic type parameter. 
    /// </summary>
    /// <typeparam name="T">Generic type parameter</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    public class DelegateCommand<T> : ICommand
    {
        /// <summary>
        /// Optional. When null, CanExecute is always true except in the value-type null case of
        /// ICommand.CanExecute.
        /// </summary>
        private readonly Func<T, bool> canExecuteMethod;
        /// <summary>
        /// Required. The constructor rejects null, so this field is never null afterwards.
        /// </summary>
        private readonly Action<T> executeMethod;
        /// <summary>
        /// Starts null. It is passed by ref on add, so the helper can create or replace the list.
        /// </summary>
        private List<WeakReference> weakcanExecuteChangedHandlers;
        private bool isAutomaticRequeryDisabled;

        /// <summary>
        /// Initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">ExecuteMethod, it requires a parameter with the type of the generic type parameter</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">ExecuteMethod, it requires a parameter with the type of the generic type parameter</param>
        /// <param name="canExecuteMethod">CanExecuteMethod, it requires a parameter with the type of the generic type parameter</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">ExecuteMethod, it requires a parameter with the type of the generic type parameter</param>
        /// <param name="canExecuteMethod">CanExecuteMethod, it requires a parameter with the type of the generic type parameter</param>
        /// <param name="isAutomaticRequeryDisabled">Disable the CommandManager.RequerySuggested support</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
        {
// Only the execute delegate is checked; a null can-execute delegate is allowed.
if (executeMethod == null)
            {
                throw new ArgumentNullException(Strings.RetrievingYSlashNotork);
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the automatic requery functionality should be disabled.
        /// </summary>
        public bool IsAutomaticRequeryDisabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isAutomaticRequeryDisabled;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Unchanged values return early, so handlers are never attached to or detached
                // from RequerySuggested twice.
                if (isAutomaticRequeryDisabled == value)
                {
                    return;
                }

                // The weak handler list is moved on or off CommandManager.RequerySuggested to
                // match the new setting before the flag is stored.
                if (value)
                {
                    WeakEventHelper.DetachRequerySuggested(this.weakcanExecuteChangedHandlers);
                }
                else
                {
                    WeakEventHelper.AttachRequerySuggested(this.weakcanExecuteChangedHandlers);
                }

                this.isAutomaticRequeryDisabled = value;
            }
        }

        /// <summary>
        /// Returns whether the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        /// <returns>Boolean value indicating whether the command can be executed.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanExecute(T parameter)
        {
// A missing can-execute delegate means the command can always run.
return this.canExecuteMethod == null || this.canExecuteMethod.Invoke(parameter);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Nothing need to be done")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(T parameter)
        {
if (this.executeMethod != null)
            {
                this.executeMethod.Invoke(parameter);
            }
        }

        /// <summary>
        /// Raises the CanExecuteChaged event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseCanExecuteChanged()
        {
OnCanExecuteChanged();
}

        /// <summary>
        /// Raises the CanExecuteChanged event
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnCanExecuteChanged()
        {
// Raises only the handlers in the weak list, not RequerySuggested.
WeakEventHelper.RaiseWeakHandlers(this.weakcanExecuteChangedHandlers);
}

        /// <summary>
        /// Event raised when RaiseCanExecuteChanged is called.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
// With automatic requery on, the handler is also hooked to CommandManager.RequerySuggested, so
// WPF's own requery prompts reach it.
if (!this.isAutomaticRequeryDisabled)
                {
                    CommandManager.RequerySuggested += value;
                }
// Every handler is stored in the weak list whatever the requery setting, so RaiseCanExecuteChanged
// always reaches it.
WeakEventHelper.AddWeakHandler(ref this.weakcanExecuteChangedHandlers, value, 2);
        }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
// Mirrors add: the RequerySuggested unhook depends on the current flag, and the weak entry is
// always removed.
if (!this.isAutomaticRequeryDisabled)
                {
                    CommandManager.RequerySuggested -= value;
                }
WeakEventHelper.RemoveWeakHandler(this.weakcanExecuteChangedHandlers, value);
        }
        }

        /// <summary>
        /// ICommand.CanExecute implementation
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        /// <returns>Boolean value indicating whether the command can be executed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ICommand.CanExecute(object parameter)
        {
            // if T is of value type and the parameter is not

            // set yet, then return false if CanExecute delegate

            // exists, else return true

if (parameter == null && typeof(T).IsValueType)
            {
                return this.canExecuteMethod == null;
            }
// A parameter of the wrong type throws InvalidCastException. Null is passed through unchanged when
// T is a reference type.
return this.CanExecute((T)parameter);
        }

        /// <summary>
        /// ICommand.Execute implementation
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ICommand.Execute(object parameter)
        {
// Unlike CanExecute, there is no null guard here. A null parameter with a value-type T throws
// NullReferenceException on unboxing.
this.Execute((T)parameter);
}
}
}
