using Sollenix.UI.Command;
using Sollenix.UI.Helpers;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Common;
using SolleNix.Utils.UI.Wpf;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Search;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ICommand = System.Windows.Input.ICommand;
using UiResources = Sollenix.UI.Properties.Resources;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Starts in the busy state until ExtensionSource is first assigned. Saving is delegated to an
    /// override of SaveContent(string).
    /// </summary>
    public class ExtensionEditDialogViewModel : DialogViewModel
    {
        private bool m_IsExtensionLoading;
        protected readonly ExtensionUI Extension;
        private ICommand m_SaveCommand;
        private ICommand m_SearchCommand;
        private ICommand m_BeautifyCommand;
        private SearchPanel m_SearchPanel;
        protected readonly IClientExtensionService m_ExtensionService;
        private string m_ExtensionSource;

        protected ExtensionEditDialogViewModel(ViewModelBase parent, ExtensionUI extension, IClientExtensionService extensionService)
            : base(parent)
        {
            m_IsExtensionLoading = true;
            this.Extension = extension;
            this.m_ExtensionService = extensionService;
        }

        public ICommand SaveCommand
        {
            get { return m_SaveCommand ?? (m_SaveCommand = new ICommand<TextEditor>(this.SaveContent)); }
        }

        public ICommand SearchCommand
        {
            get { return m_SearchCommand ?? (m_SearchCommand = new ICommand<TextEditor>(this.Search)); }
        }

        public ICommand BeautifyCommand
        {
            get { return m_BeautifyCommand ?? (m_BeautifyCommand = new ICommand<TextEditor>(this.Beautify)); }
        }

        /// <summary>
        /// If content still loading now?
        /// </summary>
        public bool IsExtensionLoading
        {
            get { return m_IsExtensionLoading; }
            set
            {
                m_IsExtensionLoading = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// User-script content
        /// </summary>
        public string ExtensionSource
        {
            get { return m_ExtensionSource; }
            set
            {
                m_ExtensionSource = value;
                OnPropertyChanged();
                // This makes ExtensionSource the only path that ends the busy state on success,
                // both after the initial load and after beautifying.
                IsExtensionLoading = false; //set to false because this property changed only when content loaded
            }
        }

        public override string DisplayName
        {
            get { return UiResources.EditExtensionTitle; }
        }

        /// <summary>
        /// Parent window
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// Allows to search in text
        /// </summary>
        /// <param name="textEditor">Text editor in which the search should be performed</param>
        private void Search(TextEditor textEditor)
        {
            if (m_SearchPanel == null)
            {
                // The panel is installed only once per view model and reused afterwards, so later
                // calls with a different editor still search the first editor's text area.
                m_SearchPanel = SearchPanel.Install(textEditor.TextArea);
                //hide the search panel's tooltip
                var popup = ReflectionUtils.GetPrivateField<ToolTip>(m_SearchPanel, "tooltip");
                if (popup != null)
                    popup.Visibility = Visibility.Collapsed;
            }
            m_SearchPanel.Open();
            // Focus is restored at Input priority, after the panel has finished opening, so the
            // search box and not the editor ends up with keyboard focus.
            m_SearchPanel.Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action) m_SearchPanel.Reactivate);
        }

        /// <summary>
        /// Collects text from text editor and sends it to the save command
        /// </summary>
        /// <param name="textEditor">Text editor which contains current text</param>
        private void SaveContent(TextEditor textEditor)
        {
            // Empty or null text is never passed to the save override, so an extension cannot be
            // saved with empty content.
            if (string.IsNullOrEmpty(textEditor.Text))
                return;
            SaveContent(textEditor.Text);
        }

        /// <summary>
        /// Beautifies text content (works in separate thread to prevent UI freezes if text is long enough)
        /// </summary>
        /// <param name="textEditor">Text editor which contains current text</param>
        private void Beautify(TextEditor textEditor)
        {
            try
            {
                // This sets the field and skips the property setter, so no change notification is
                // raised and a bound busy indicator may not update. It is cleared again only when
                // ExtensionSource is assigned or the submit throws.
                m_IsExtensionLoading = true;
                //need to store original text, because user may set another text during beautifying
                string originalText = textEditor.Text;
                // The catch below covers only a failure to submit the task. An exception thrown by
                // Beautify on the pool thread is not caught here, so the busy flag would stay
                // true.
                FastThreadPool.SubmitTask(() =>
                {
                    var beautifiedText = JSBeautifyHelper.Beautify(originalText);
                    //we should change content from UI thread to prevent "The calling thread must be STA" exception
                    WpfUtils.RunOnUiThread(() => ExtensionSource = beautifiedText, true, true, DispatcherPriority.Normal);
                });
            }
            catch (Exception ex)
            {
                m_IsExtensionLoading = false;
                Logger.QuietWarn(ex, "Failed to beatify {0}", Extension.Name);
            }
        }

        /// <summary>
        /// Close window
        /// </summary>
        protected override void Close()
        {
            // Without a ParentWindow, closing does nothing.
            ParentWindow?.Close();
        }

        /// <summary>
        /// Service method. Save content to current extension in derived realization
        /// </summary>
        /// <param name="newText">Extension content</param>
        protected virtual void SaveContent(string newText)
        {
            
        }
    }
}
