namespace Sollenix.UI.Command
{
    using System;
    using System.Runtime.CompilerServices;

    /// <inheritdoc />
    /// <summary>
    /// Command for opening rules editor
    /// </summary>
    public class ShowAdBlockerFilterEditorCommand : ICommand<object>
    {
        public ShowAdBlockerFilterEditorCommand()
            : base(ExecuteCommand)
        {
        }

        /// <summary>
        /// Opens the rules editor for the filter identified by the specified parameter.
        /// </summary>
        /// <param name="parameter">The filter identifier, as a number or as text.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExecuteCommand(object parameter)
        {
            int filterId;

            if (parameter is int)
            {
                filterId = (int)parameter;
            }
            else
            {
                // Any parameter that is neither an int nor a string throws InvalidCastException
                // here; a null parameter passes through to parsing.
                filterId = ParseFilterId((string)parameter);
            }

            ShowRulesEditor(filterId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseFilterId(object parameter)
        {
            // A null string converts to 0, so filter 0 is opened. Non-numeric text throws
            // FormatException, and values outside the Int32 range throw OverflowException.
            return Convert.ToInt32((string)parameter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowRulesEditor(int filterId)
        {
            App.ShowAdBlockerRulesEditor(filterId);
        }
    }
}
