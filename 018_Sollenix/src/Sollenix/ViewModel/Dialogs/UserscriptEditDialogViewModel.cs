/*
 * Provides a dialog for viewing and editing a userscript's source in an AvalonEdit editor. Its
 * Save, Search and Beautify commands take the TextEditor as their parameter. Save hands non-empty
 * text to the virtual SaveContent hook. Search installs a search panel once and opens it. Beautify
 * reformats the text on a thread pool and writes the result back through UserscriptSource on the
 * UI thread. IsUserscriptLoading is set true in the constructor and cleared by every assignment to
 * UserscriptSource, so it marks the time until source text arrives.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using AbstractNotifyPropertyChanged = SolleNix.Utils.Wpf.AbstractNotifyPropertyChanged;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Command;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using UserscriptUI = Sollenix.UI.Model.ExtensionUI;
using FastThreadPool = SolleNix.Utils.Base.Threading.FastThreadPool;
using Sollenix.UI.Service;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Search;
using ViewModelBase = Sollenix.ViewModel.ViewModelBase;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    ///     Class UserscriptEditDialogViewModel.
    /// </summary>
    public class UserscriptEditDialogViewModel : DialogViewModel
    {
        #region Private fields

        private bool isUserscriptLoading;

        #endregion

        #region Instance fields

        /// <summary>
        /// The command is created on first access and cached in saveCommand; its parameter is the
        /// TextEditor whose text is saved.
        /// </summary>
        public ICommand SaveCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return saveCommand ?? (saveCommand = new ICommand<TextEditor>(Save)); }
        }

        public ICommand SearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return searchCommand ?? (searchCommand = new ICommand<TextEditor>(Search)); }
        }

        public ICommand BeautifyCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return beautifyCommand ?? (beautifyCommand = new ICommand<TextEditor>(Beautify)); }
        }

        
        /// <summary>
        /// Raises a change notification so the view can show a busy state while the source is
        /// pending.
        /// </summary>
        public bool IsUserscriptLoading
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isUserscriptLoading; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isUserscriptLoading = value;
                OnPropertyChanged("IsUserscriptLoading");
            }
        }

        private string userscriptSource;

        /// <summary>
        /// Every assignment also clears IsUserscriptLoading, so both the first load and a finished
        /// Beautify end the loading state here.
        /// </summary>
        public  string UserscriptSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return userscriptSource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                userscriptSource = value;
                OnPropertyChanged("UserscriptSource");
                IsUserscriptLoading = false;
            }
        }

        /// <summary>
        ///     Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "UserscriptEditDialog"; }
        }

        /// <summary>
        /// Read only by Close; while it is unset, Close does nothing.
        /// </summary>
        private Window parentWindow;
        /// <summary>
        ///     Window, that opened dialog
        /// </summary>
        public Window ParentWindow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return parentWindow; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                parentWindow = value;
            }
        }


        #endregion

        #region ICommands

        private ICommand saveCommand;

        private ICommand searchCommand;

        private ICommand beautifyCommand;

        /// <summary>
        /// Installed on the first Search call against the editor passed then; later calls reuse it
        /// even if a different editor is passed.
        /// </summary>
        private SearchPanel searchPanel;

        #endregion

        #region Protected fields
        #region Services

        protected readonly IClientUserscriptService UserscriptService;

        #endregion

        #region Other fields

        /// <summary>
        /// The userscript being edited; its Name appears in the log entry when beautifying fails.
        /// </summary>
        protected readonly UserscriptUI Userscript;
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="UserscriptEditDialogViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="dialogChain">The dialog chain.</param>
        /// <param name="userscript"></param>
        /// <param name="userscriptService"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected UserscriptEditDialogViewModel(ViewModelBase parent, DialogChain dialogChain, UserscriptUI userscript,
            IClientUserscriptService userscriptService)
            : base(parent, dialogChain)
        {
            Userscript = userscript;
            
            // Loading starts out true and stays so until UserscriptSource is assigned.
            IsUserscriptLoading = true;

            UserscriptService = userscriptService;
        }

        #endregion

        #region Instance methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Search(TextEditor editor)
        {
            if (searchPanel == null)
            {
                searchPanel = SearchPanel.Install(editor.TextArea);
            }

            // Reads the panel's private messageView tooltip by reflection and hides it; if no such
            // tooltip is found, this step is skipped.
            var messageView = ReflectionUtils.GetPrivateField<ToolTip>(searchPanel, "messageView");
            if (messageView != null)
            {
                messageView.Visibility = Visibility.Collapsed;
            }

            searchPanel.Open();
            // Reactivate is queued on the panel's dispatcher at Input priority instead of being
            // called directly, so it runs after Open has returned.
            searchPanel.Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)searchPanel.Reactivate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Save(TextEditor editor)
        {
            // Null or empty editor text is never passed to SaveContent.
            if (string.IsNullOrEmpty(editor.Text))
            {
                return;
            }

            SaveContent(editor.Text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Beautify(TextEditor editor)
        {
            IsUserscriptLoading = true;

            try
            {
                // The text is read here on the calling thread before the task is submitted, so the
                // background task never touches the editor.
                var userscriptText = editor.Text;
                FastThreadPool.SubmitTask(() =>
                {
                    var beautifiedUserscript = JSBeautifyHelper.Beautify(userscriptText);

                    // The result goes back on the UI thread through UserscriptSource, whose setter
                    // also clears the loading flag.
                    WpfUtils.RunOnUiThread(() => { UserscriptSource = beautifiedUserscript; }, true, true, DispatcherPriority.Normal);
                });
            }
            catch (Exception)
            {
                // This catch covers only reading the text and submitting the task; errors thrown
                // later inside the background task do not reach it.
                Logger.Info("Cannot beautify userscript content for {0}", Userscript.Name);
                IsUserscriptLoading = false;
            }
        }

        /// <summary>
        /// Closes window
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Close()
        {
            if (ParentWindow != null)
            {
                ParentWindow.Close();
            }
        }

        /// <summary>
        /// Empty here; Save reaches this hook, and subclasses override it to store the new text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SaveContent(string newText)
        {
        }
        #endregion
    }
}
