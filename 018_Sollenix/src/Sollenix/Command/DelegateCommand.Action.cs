using System;

namespace Sollenix.Command
{
    /// <summary>
    /// Delegate command without a parameter: the command parameter is ignored.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod == null ? (Action<object>)null : parameter => executeMethod(),
                   canExecuteMethod == null ? (Func<object, bool>)null : parameter => canExecuteMethod())
        {
        }
    }
}
