/*
 * Code-behind for the preview log details view. It hands preview key-downs to a
 * TextBoxFocusEventWrapper built over SearchTextBox, like the HTML view does. When the view loads,
 * it also takes the Copy command binding off the TextEditor's text area.
 */
using System.Windows;
using System.Windows.Input;
using Sollenix.View.FilteringLog.EventHandlers;

namespace Sollenix.View.FilteringLog
{
    /// <summary>
    /// Логика взаимодействия для PreviewFilteringLogDetailsView.xaml
    /// </summary>
    public partial class PreviewFilteringLogDetailsView
    {
        #region Private fields

        private readonly TextBoxFocusEventWrapper m_TextBoxFocusEventWrapper;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public PreviewFilteringLogDetailsView()
        {
            InitializeComponent();
            m_TextBoxFocusEventWrapper = new TextBoxFocusEventWrapper(SearchTextBox);
        }

        #endregion Constructors

        #region Private methods

        private void PreviewFilteringLogDetailsView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The search stops at the first binding whose command is ApplicationCommands.Copy. Any
            // later bindings for Copy stay in the collection.
            CommandBinding cmd = null;
            var commands = TextEditor.TextArea.CommandBindings;
            foreach (CommandBinding command in commands)
            {
                if (command.Command == ApplicationCommands.Copy)
                {
                    cmd = command;
                    break;
                }
            }
            // The removal happens after the loop rather than inside it, so the collection is not
            // changed while it is being enumerated.
            commands.Remove(cmd);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            m_TextBoxFocusEventWrapper.OnPreviewKeyDown(sender, e);
        }

        #endregion Private methods
    }
}
