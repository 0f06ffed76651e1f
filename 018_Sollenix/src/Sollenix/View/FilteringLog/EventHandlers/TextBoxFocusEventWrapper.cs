using System.Windows.Controls;
using System.Windows.Input;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.View.FilteringLog.EventHandlers
{
    /// <summary>
    ///     This class is responsible for behavior of TextBox (search textbox) on FilterLog window
    /// </summary>
    public class TextBoxFocusEventWrapper
    {
        #region Private Fields

        /// <summary>
        /// Receives focus on Ctrl+F.
        /// </summary>
        private readonly TextBox m_SearchTextBox;

        #endregion

        #region Constructor

        /// <summary>
        ///     Creates new instance of TextBoxFocusEventWrapper
        /// </summary>
        /// <param name="textBox"></param>
        public TextBoxFocusEventWrapper(TextBox textBox)
        {
            this.m_SearchTextBox = textBox;
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Handles PreviewKeyDown event.
        ///     Checks "Ctrl"+"F" hotkeys. Shift focus on search textbox on "Ctrl"+"F"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Ctrl + F
            if (Helpers.KeyboardHelper.IsCtrlWithKey(e, Key.F))
            {
                // Selects the existing text so the user can type over it. The event is not marked
                // handled, so the window's own Esc handling still runs.
                WpfUtils.ShiftFocusToTextBoxAndSelectContent(m_SearchTextBox);
            }
        }

        #endregion
    }
}
