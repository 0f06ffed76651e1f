/*
 * Opens the rules editor for a filter id given as an int or as a numeric string. The protected
 * constructor lets a subclass switch to DNS mode.
 */
using System;

namespace Sollenix.UI.Command
{
    public class ShowFilterEditorCommand : ICommand<object>
    {
        public ShowFilterEditorCommand()
            : this(false)
        {
        }

        protected ShowFilterEditorCommand(bool isDns)
            : base(filterId => ExecuteCommand(filterId, isDns))
        {
        }

        protected static void ExecuteCommand(object filterId, bool isDns)
        {
            int? id;

            if (filterId is int)
            {
                id = (int)filterId;
            }
            else
            {
                id = Convert.ToInt32((string)filterId);
            }

            // In DNS mode an id of 0 becomes 200000. A null parameter also gives 0, since
            // Convert.ToInt32 maps a null string to 0.
            if (id == 0 && isDns)
            {
                id = 200000;
            }

            Sollenix.App.ShowRulesEditor(id.GetValueOrDefault(), isDns);
        }
    }
}
