using System;
using System.Windows;
using System.Windows.Input;

namespace SolleNix.Utils.Commands
{
    /// <summary>
    /// Command reference
    /// </summary>
    public class CommandReference : Freezable, ICommand
    {
		/// <summary>
		/// Command dependency property
		/// </summary>
		public static readonly DependencyProperty COMMAND_PROPERTY = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandReference), new PropertyMetadata((a, b) => ((CommandReference)a).canExecuteChanged?.Invoke(null, null)));

		/// <summary>
		/// Command
		/// </summary>
		public ICommand Command { get { return (ICommand)GetValue(COMMAND_PROPERTY); } set { SetValue(COMMAND_PROPERTY, value); } }

		#region ICommandimpl

        /// <summary>
        /// Returns value indicating whether the command can be executed
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // With no target command the proxy reports itself executable, and Execute then does
            // nothing.
            return Command == null || Command.CanExecute(parameter);
        }

        /// <summary>
        /// Executes command on target
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            if (Command != null)
                Command.Execute(parameter);
        }

		/// <summary>
		/// Occures when CanExecute result changed
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add
			{
                // Handlers are kept locally as well, so that replacing Command can notify every
                // subscriber with a null sender and null arguments.
                canExecuteChanged += value;
				// Forwarding lets the target's own notifications reach subscribers directly.
				if (Command != null)
					Command.CanExecuteChanged += value;
			}
			remove
            {
                // Removal mirrors add, so the handler is detached from whichever command is
                // current at removal time.
                canExecuteChanged -= value;
                if (Command != null)
                    Command.CanExecuteChanged -= value;
            }
        }

	    private EventHandler canExecuteChanged;
		#endregion

		#region FreezableImpl

        /// <summary>
        /// Creates new class instance
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore() { return new CommandReference(); }

		#endregion
	}
}
