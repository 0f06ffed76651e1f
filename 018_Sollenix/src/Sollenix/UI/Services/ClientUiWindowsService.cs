/*
 * Opens and manages the client's secondary windows for other services: the filtering log, the
 * rules editors, a single extension editor window and the dialog that offers a detected filter
 * subscription. Most requests are passed to App, and window work is routed through
 * WpfUtils.RunOnUiThread. Only one extension editor window is kept at a time.
 * m_ExtensionEditorWindow holds it, each open replaces it, and the window's Closed handler clears
 * it. The constructor subscribes to ClientResetToDefaultsMessage so that a reset hides the main
 * window, and Dispose ends that subscription.
 */
namespace Sollenix.UI.Services
{
    using System;
    using System.Linq;
    using System.Security.Permissions;
    using System.Security.Principal;
    using System.Windows;
    using System.Windows.Interop;
    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.UI.Helpers;
    using SolleNix.Utils.UI.Wpf;
    using Sollenix.ViewModel.Dialogs;
    using Sollenix.Commons;
    using Sollenix.Commons.Model.AdBlocker;
    using Sollenix.UI.Service;
    using Sollenix.Service.Models.Model.AdBlocker;
    using Sollenix.UI.Events;
    using Sollenix.UI.Model;
    using Sollenix.UI.Utilities;
    using Sollenix.UI.Extensions;
    using Sollenix.ViewModel.FilterEditor;
    using Sollenix.View.Dialogs;
    using Sollenix.View.FilterEditor;
    using TinyMessenger;

    /// <summary>
    /// Implements <see cref="IClientUiWindowsService"/>
    /// </summary>
    public class ClientUiWindowsService : IClientUiWindowsService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// <see cref="IClientExtensionService"/>
        /// </summary>
        private readonly IClientExtensionService m_ExtensionService;

        /// <summary>
        /// <see cref="IClientFilterSubscriptionService"/>
        /// </summary>
        private readonly IClientFilterSubscriptionService m_FilterSubscriptionService;

        /// <summary>
        /// <see cref="IClientAccessService"/>
        /// </summary>
        private readonly IClientAccessService m_AccessService;

        /// <summary>
        /// Extension editor window
        /// </summary>
        private Window m_ExtensionEditorWindow;

        /// <summary>
        /// Message token on <see cref="ClientResetToDefaultsMessage"/>
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_ClientResetToDefaultsMessageToken;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="extensionService"><see cref="IClientExtensionService"/></param>
        /// <param name="filterSubscriptionService"><see cref="IClientFilterSubscriptionService"/></param>
        /// <param name="accessService"><see cref="IClientAccessService"/></param>
        /// <param name="hub"></param>
        public ClientUiWindowsService(IClientExtensionService extensionService, IClientFilterSubscriptionService filterSubscriptionService,
            IClientAccessService accessService, ITinyMessengerHub hub)
        {
            m_ExtensionService = extensionService;
            m_FilterSubscriptionService = filterSubscriptionService;
            m_AccessService = accessService;
            // The token is kept only so Dispose can end this hub subscription; each
            // reset-to-defaults message then reaches OnResetToDefaults.
            m_ClientResetToDefaultsMessageToken = hub.Subscribe<ClientResetToDefaultsMessage>(OnResetToDefaults);
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Handles <see cref="ClientResetToDefaultsMessage"/>
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetToDefaults(ClientResetToDefaultsMessage obj)
        {
            // HideMainWindow marshals onto the UI thread itself, so this handler works no matter
            // which thread the hub delivers the message on.
            HideMainWindow();
        }

        #endregion

        #region Ui windows
        /// <summary>
        /// Show filtering log window
        /// </summary>
        public void ShowFilteringLog()
        {
            App.ShowFilteringLog();
        }

        /// <summary>
        /// Shows filters editor for user rules
        /// </summary>
        public void ShowFilterEditor(FilterSubscriptionType filterSubscriptionType)
        {
            // Uses the fixed user filter id, so editing user rules goes through the same path as
            // opening any filter by id.
            var filterId = RustConstants.UserFilterId;
            ShowFilterEditorById(filterId, filterSubscriptionType);
        }

        /// <summary>
        /// Shows filter editor by id
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="filterSubscriptionType"></param>
        public void ShowFilterEditorById(int filterId, FilterSubscriptionType filterSubscriptionType)
        {
            App.ShowRulesEditor(filterId, filterSubscriptionType);
        }

        /// <summary>
        /// Hide main window
        /// </summary>
        public void HideMainWindow()
        {
            // Passing false to App.ShowMainWindow hides the window. Wrapping the call in
            // RunOnUiThread lets it be called from any thread, including the hub's reset handler.
            WpfUtils.RunOnUiThread(() => App.ShowMainWindow(false));
        }

        #endregion

        #region Extension editor

        /// <summary>
        /// Open extension editor for GM storage for <paramref name="extension"/>
        /// </summary>
        public void OpenGmStorageEditor(ExtensionUI extension)
        {
            // Errors while opening the GM storage editor are logged and swallowed, so the caller
            // carries on without a window.
            try
            {
                // The factory delays building the view model until OpenExtensionEditor runs inside
                // its UI-thread callback. The null first argument is passed as it stands.
                OpenExtensionEditor(extension, () => new ExtensionEditGmPropertiesDialogViewModel(null, extension, m_ExtensionService));
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to open the GM storage editor: {0}", exception);
            }
        }

        /// <summary>
        /// Open extension editor for <paramref name="extension"/>
        /// </summary>
        public void OpenExtensionCodeEditor(ExtensionUI extension)
        {
            try
            {
                // Takes the same path as the GM storage editor and differs only in the view model
                // the factory builds; the false flag is passed to ExtensionEditCodeDialogViewModel
                // as given.
                OpenExtensionEditor(extension, () => new ExtensionEditCodeDialogViewModel(null, extension, false, m_ExtensionService));
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to open the extension code editor: {0}", exception);
            }
        }

        /// <summary>
        /// Shared by both editor entry points. It closes any open extension editor, builds a new
        /// window that hosts ExtensionEditDialog with the factory's view model, and stores it in
        /// m_ExtensionEditorWindow. Show opens the window modeless, so the caller does not wait for
        /// it to close.
        /// </summary>
        private void OpenExtensionEditor(ExtensionUI extension, Func<ExtensionEditDialogViewModel> viewModelFactory)
        {
            // we shouldn not change UI from outside UI thread
            WpfUtils.RunOnUiThread(() =>
            {
                // Closing the previous window raises its Closed event.
                // OnExtensionEditorWindowClosed then detaches and clears the field before it is
                // reassigned below, so at most one editor stays open.
                m_ExtensionEditorWindow?.Close();

                var extensionEditorDialog = new ExtensionEditDialog();
                // The view model is built only after the previous window is closed, so the old
                // editor's cleanup has already run.
                var viewModel = viewModelFactory();

                m_ExtensionEditorWindow = new Window
                {
                    Content = extensionEditorDialog,
                    DataContext = viewModel,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Title = extension.LocalizedName
                };
                // Hiding the caption buttons needs the native window handle, which exists only
                // once SourceInitialized fires. The handler reads m_ExtensionEditorWindow, which
                // is assigned before Show.
                m_ExtensionEditorWindow.SourceInitialized += HideMinimizeAndMaximizeButtons;
                // The Closed handler undoes the SourceInitialized subscription and drops the
                // window and view model references.
                m_ExtensionEditorWindow.Closed += OnExtensionEditorWindowClosed;

                // Parent window for dialogs inside extension edit dialogs
                viewModel.ParentWindow = m_ExtensionEditorWindow;
                // Show creates the native window and raises SourceInitialized, so both handlers
                // and ParentWindow have to be set before this call.
                m_ExtensionEditorWindow.Show();
            });
        }

        #endregion

        #region FilterSubscriptionDetectedDialog

        /// <summary>
        /// Open filter subscription detected dialog
        /// </summary>
        /// <param name="filterSubscriptionMetaSet">Filter to add</param>
        public void OpenAddingFilterDialog(FilterSubscriptionMetaSet filterSubscriptionMetaSet)
        {
            // Without access, the request is deferred rather than refused. The main window is
            // restored, and a closure that re-enters this method with the same meta set is stored
            // through SetSuspendedAction.
            if (!m_AccessService.CheckAccess(null))
            {
                Logger.Info("Adding filter was suspended because this option is disabled in free version");
                App.RestoreMainWindow();
                m_AccessService.SetSuspendedAction(() => OpenAddingFilterDialog(filterSubscriptionMetaSet));

                return;
            }

            // The dialog path opens, looks up and raises windows, so it runs on the UI thread.
            WpfUtils.RunOnUiThread(() => ShowAddingFilterDialogInner(filterSubscriptionMetaSet));
        }

        /// <summary>
        /// Open filter subscription detected dialog
        /// </summary>
        /// <param name="filterSubscriptionMetaSet">Filter to add</param>
        private void ShowAddingFilterDialogInner(FilterSubscriptionMetaSet filterSubscriptionMetaSet)
        {
            // Opens the standard rules editor first so that a window exists to host the dialog;
            // that window is then found by its view type.
            ShowFilterEditor(FilterSubscriptionType.Standard);
            var filterEditorView = App.GetExistingWindow(typeof(AdBlockerFilterEditorView));
            var existingFilterEditorView = filterEditorView?.DataContext as AdblockerFilterEditorViewModel;
            // If no editor window of that type is found, or its DataContext is not an
            // AdblockerFilterEditorViewModel, the request is logged and dropped.
            if (existingFilterEditorView == null)
            {
                Logger.Warn("Failed to show the window when adding a filter");

                return;
            }

            // Raises the editor above other windows so the dialog appears in front; the boolean
            // arguments are passed as given.
            WindowUtils.ForciblyBringWindowToTheTop(filterEditorView, true, false);
            // The editor's ShowDialog is passed in as a delegate too, so the detected-filter
            // dialog can open further dialogs in the same editor.
            var filterSubscriptionDetectedDialogViewModel = new FilterSubscriptionDetectedDialogViewModel(existingFilterEditorView, filterSubscriptionMetaSet,
                m_FilterSubscriptionService, existingFilterEditorView.ShowDialog, FilterSubscriptionType.Standard);
            existingFilterEditorView.ShowDialog(filterSubscriptionDetectedDialogViewModel);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Extension editor window was closed
        /// </summary>
        private void OnExtensionEditorWindowClosed(object sender, EventArgs e)
        {
            // Returns early when the field is already null, for example if Closed is raised after
            // the reference was cleared.
            if (m_ExtensionEditorWindow == null)
            {
                return;
            }

            m_ExtensionEditorWindow.SourceInitialized -= HideMinimizeAndMaximizeButtons;
            // Clearing DataContext and the field drops this service's hold on the closed window
            // and its view model.
            m_ExtensionEditorWindow.DataContext = null;
            m_ExtensionEditorWindow = null;
        }

        /// <summary>
        /// Hides minimize and maximize buttons
        /// </summary>
        private void HideMinimizeAndMaximizeButtons(object sender, EventArgs e)
        {
            // A local copy means the null check and the call use the same reference even if the
            // field changes in between.
            var extensionEditorWindow = m_ExtensionEditorWindow;
            if (extensionEditorWindow == null)
            {
                return;
            }

            extensionEditorWindow.HideMinimizeAndMaximizeButtons();
        }
        #endregion

        /// <inheritdoc />
        public void Dispose()
        {
            // Ends only the reset-to-defaults subscription; an open extension editor window is
            // left as it is.
            m_ClientResetToDefaultsMessageToken?.Dispose();
        }
    }
}
