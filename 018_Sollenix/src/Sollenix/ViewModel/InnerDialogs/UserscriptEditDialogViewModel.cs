/*
 * Backs the dialog for editing a userscript's source in an AvalonEdit editor. The view passes the
 * TextEditor as the parameter to SaveCommand and SearchCommand, and both commands are created
 * lazily on first access. Search attaches a single search panel to the editor on first use and
 * reuses it afterwards. Saving shows a progress dialog in edit state, closes the parent window if
 * one is set, and then hands the script name and the new text to the userscript controller.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Search;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class UserscriptEditDialogViewModel : ViewModelBase
    {
        private readonly UserscriptUI _userscriptUI;

        #region Delegate commands

        private ICommand _saveCommand;

        private ICommand _searchCommand;

        #endregion

        #region Public commands

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public ICommand SaveCommand
        {
            // Created on first read, and the same instance is returned afterwards.
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand<TextEditor>(SaveCustomFilter)); }
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new DelegateCommand<TextEditor>(Search)); }
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the inner dialog size.
        /// </summary>
        public override Size InnerDialogSize
        {
            get
            {
                return new Size(825, 625);
            }
        }

        public string UserscriptSource
        {
            // Read-only. Edited text reaches the controller only through SaveCustomFilter, not
            // through this property.
            get { return _userscriptUI.OriginalSource; }
        }

        public override string DisplayName
        {
            get
            {
                return @"Sollenix userscript Manager";
            }
        }

        #endregion

        public UserscriptEditDialogViewModel(UserscriptUI userscriptUI)
        {
            _userscriptUI = userscriptUI;
        }

        #region Private methods

        private void Search(TextEditor textEditor)
        {
            // The panel is bound to the text area of the first editor passed in. Later calls reuse
            // it even if a different editor is given.
            if (_searchPanel == null)
            {
                _searchPanel = new SearchPanel();
                _searchPanel.Attach(textEditor.TextArea);
            }

            _searchPanel.Open();
            // Reactivate is queued at Input priority instead of being called directly, so it runs
            // after the dispatcher has processed the Open call.
            _searchPanel.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(_searchPanel.Reactivate));
        }

        private void SaveCustomFilter(TextEditor e)
        {
            // Empty text aborts the save. No progress dialog is shown and the window stays open.
            if (string.IsNullOrEmpty(e.Text))
            {
                return;
            }

            // The order is: progress dialog shown, then the owning window closed, then the save
            // requested.
            App.ShowInnerDialogView(new UserscriptInstallProgressViewModel(null, UserscriptInstallProgressViewModel.ProgressState.Edit, null), true);

            if (ParentWindow != null)
            {
                ParentWindow.Close();
            }

            ServiceController.Instance.UserscriptController.SaveNewUserscriptContent(_userscriptUI.Name, e.Text);
        }

        #endregion

        private SearchPanel _searchPanel;

        #region UI Methods

        /// <summary>
        /// Null unless the host assigns it. While it is null, a save leaves the dialog window open.
        /// </summary>
        private Window _parentWindow = default(Window);
        public Window ParentWindow
        {
            get => _parentWindow;
            set => _parentWindow = value;
        }

        #endregion

    }
}
