/*
 * Wraps another ICommand in a Freezable dependency object, so the target command can be supplied
 * by binding while CanExecute and Execute delegate to it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Sollenix.Command
{
	public class CommandReference : Freezable, ICommand
	{
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof (ICommand), typeof (CommandReference),
			                            new PropertyMetadata(OnCommandChanged));

		public ICommand Command
		{
			get { return (ICommand) GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public bool CanExecute(object parameter)
		{
			// Without a target command, the reference reports that it cannot execute.
			return Command != null && Command.CanExecute(parameter);
		}

		public void Execute(object parameter)
		{
			Command.Execute(parameter);
		}

		public event EventHandler CanExecuteChanged;

		private static void OnCommandChanged(object dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			var commandReference = dependencyObject as CommandReference;
			if (commandReference == null)
				return;

			// When Command changes, the handlers attached to this reference at that moment are
			// moved from the old command's CanExecuteChanged to the new one's.
			var oldCommand = eventArgs.OldValue as ICommand;
			if (oldCommand != null)
				oldCommand.CanExecuteChanged -= commandReference.CanExecuteChanged;

			var newCommand = eventArgs.NewValue as ICommand;
			if (newCommand != null)
				newCommand.CanExecuteChanged += commandReference.CanExecuteChanged;
		}

		/// <summary>
		/// Freezable cloning calls this factory for an empty instance, and the framework then
		/// copies the property values into it.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new CommandReference();
		}
	}
}
