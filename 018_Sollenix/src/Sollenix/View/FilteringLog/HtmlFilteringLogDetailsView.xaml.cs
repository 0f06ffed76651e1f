/*
 * Code-behind for the HTML log details view. After the markup is loaded, it wraps SearchTextBox in
 * a TextBoxFocusEventWrapper and hands every preview key-down it receives to that wrapper.
 */
using System.Windows.Input;
using Sollenix.View.FilteringLog.EventHandlers;
using ICSharpCode.AvalonEdit.Highlighting;

namespace Sollenix.View.FilteringLog
{
    /// <summary>
    /// Логика взаимодействия для HtmlFilteringLogDetailsView.xaml
    /// </summary>
    public partial class HtmlFilteringLogDetailsView
    {
        #region Private fields

        private readonly TextBoxFocusEventWrapper m_TextBoxFocusEventWrapper;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public HtmlFilteringLogDetailsView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because that call is what assigns the
            // SearchTextBox field from the markup.
            m_TextBoxFocusEventWrapper = new TextBoxFocusEventWrapper(SearchTextBox);
        }

        #endregion Constructors

        #region Private methods

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            m_TextBoxFocusEventWrapper.OnPreviewKeyDown(sender, e);
        }

        #endregion Private methods
    }
}
