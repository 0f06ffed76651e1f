/*
 * Opens the ad-block rules editor for a filter id, which may arrive as a boxed int or as a numeric
 * string.
 */
using System;
using Sollenix.Command;
using Sollenix.Commons.Windows;


namespace Sollenix.UI.Command
{
    public class ShowAdBlockFilterEditorCommand:ICommand<object>
    {
        public ShowAdBlockFilterEditorCommand()
            : base(ExecuteCommand)
        { }

        private static void ExecuteCommand(object filterId)
        {
            int id = 0;
            if (filterId is int)
            {
                id = (int)filterId;
            }
            else
            {
                // Any non-int parameter is cast to string, so other types throw. A null string
                // converts to 0, and a non-numeric string throws; "42" opens the editor for 42.
                string s = (string)filterId;
                id = Convert.ToInt32(s);
            }
            App.ShowAdBlockRulesEditor(id);
        }
    }
}
