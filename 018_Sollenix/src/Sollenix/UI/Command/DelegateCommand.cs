using System;

namespace Sollenix.UI.Command
{
    /// <summary>
    /// The UI commands' delegate command without a parameter (the same as Sollenix.Command's).
    /// </summary>
    public class DelegateCommand : Sollenix.Command.DelegateCommand
    {
        public DelegateCommand(Action executeMethod)
            : base(executeMethod)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }

    /// <summary>
    /// The UI commands' delegate command with a typed parameter.
    /// </summary>
    public class ICommand<T> : Sollenix.Command.DelegateCommand<T>
    {
        public ICommand(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        public ICommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
