namespace Sollenix.Burn.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that runs a delegate; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action m_Execute;

        public DelegateCommand(Action execute)
        {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => m_Execute();
    }

    /// <summary>
    /// Command that runs a delegate with the bound parameter.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> m_Execute;

        public DelegateCommand(Action<T> execute)
        {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => m_Execute((T)parameter);
    }
}
