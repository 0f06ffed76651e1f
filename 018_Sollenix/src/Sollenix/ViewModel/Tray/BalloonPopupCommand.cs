using System;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// Command for balloon
    /// </summary>
    public class BalloonPopupCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets action
        /// </summary>
        public Func<object, bool> CommandAction { get; set; }

        /// <summary>
        /// Gets or sets command parameter
        /// </summary>
        public object CommandParameter { get; set; }

        /// <summary>
        /// Gets or sets command name
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Gets or sets whether command is important
        /// </summary>
        public bool IsImportantly { get; set; }

        /// <summary>
        /// Gets or sets whether command is hyperlink
        /// </summary>
        public bool IsHyperLink { get; set; }

        /// <summary>
        /// Gets or sets whether command is unimportant
        /// </summary>
        public bool IsUnimportantly { get; set; }

        /// <summary>
        /// Gets or sets whether command is small
        /// </summary>
        public bool IsSmall { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BalloonPopupCommand()
        {
            // Both styling flags start off, so a new command is plain unless a caller sets them.
            IsImportantly = false;
            IsHyperLink = false;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Cloned command</returns>
        public BalloonPopupCommand Clone()
        {
            // Copies the action, name, parameter, hyperlink flag and importance flag into a new
            // command. The action delegate and the parameter object are shared with the original,
            // not duplicated, so changes to a mutable parameter show in both.
            var result = new BalloonPopupCommand
            {
                CommandAction = this.CommandAction,
                CommandName = this.CommandName,
                CommandParameter = this.CommandParameter,
                IsHyperLink = this.IsHyperLink,
                IsImportantly = this.IsImportantly
            };

            return result;
        }
        #endregion
    }
}
