namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.Windows.Input;

    using Sollenix.Burn.Command;

    /// <summary>
    /// Represents a link-action model of a runtime text.
    /// </summary>
    public class TextActionMap
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextActionMap"/> class.
        /// </summary>
        /// <param name="text">The <see cref="Text"/> property value.</param>
        /// <param name="action">An action to assign to hyperlink click.</param>
        public TextActionMap(string text = null, Action action = null)
        {
            this.Text = text;

            if (action == null)
            {
                return;
            }

            this.Action = new DelegateCommand(action);
            this.RawAction = action;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a text to display.
        /// </summary>
        public string Text { get; set; }

        /// <summary>Gets the raw action, if specified.</summary>
        public Action RawAction { get; private set; }

        /// <summary>
        /// Gets a command to pass into <see cref="System.Windows.Documents.Hyperlink"/>. 
        /// </summary>
        public ICommand Action
        {
            get;
            private set;
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return this.Text;
        }

        #endregion
    }
}
