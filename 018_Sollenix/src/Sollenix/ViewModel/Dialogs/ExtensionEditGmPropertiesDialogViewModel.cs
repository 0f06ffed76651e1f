/*
 * Edits an extension's GM properties as text. The constructor starts loading the current
 * properties on a background thread, so ExtensionSource is filled in some time after construction.
 * Saving runs the base save step, then a plain progress dialog that writes the properties under
 * the extension's name and reloads the service. Unlike the code editor there is no metadata check
 * and no error map, so a failure shows the generic progress dialog text.
 */
namespace Sollenix.ViewModel.Dialogs
{
    using SolleNix.Utils.Base.Threading;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;
    using SolleNix.Utils.UI.Wpf;
    using UI.Service;

    /// <summary>
    /// Class ExtensionEditGmPropertiesDialogViewModel.
    /// Implements the <see cref="Sollenix.ViewModel.Dialogs.ExtensionEditDialogViewModel" />
    /// </summary>
    /// <seealso cref="Sollenix.ViewModel.Dialogs.ExtensionEditDialogViewModel" />
    public class ExtensionEditGmPropertiesDialogViewModel : ExtensionEditDialogViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtensionEditGmPropertiesDialogViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="extension">The extension.</param>
        /// <param name="extensionService">The extension service.</param>
        public ExtensionEditGmPropertiesDialogViewModel(ViewModelBase parent, ExtensionUI extension, IClientExtensionService extensionService) : base(parent, extension, extensionService)
        {
            // The constructor only submits the task and does not wait for the service call to
            // finish.
            FastThreadPool.SubmitTask(() =>
            {
                ExtensionSource = m_ExtensionService.GetExtensionGmProperties(Extension.Name);
            });
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName => Resources.CodeEditorGmPropertiesWindowTitle;

        /// <summary>
        /// Saves the content.
        /// </summary>
        /// <param name="newText">The new text.</param>
        protected override void SaveContent(string newText)
        {
            base.SaveContent(newText);
            var progressDialogViewModel = new ProgressDialogViewModel(() =>
            {
                // Reload follows the update so the service picks up the new properties; if the
                // update throws, Reload is skipped.
                m_ExtensionService.UpdateExtensionGmProperties(Extension.Name, newText);
                m_ExtensionService.Reload();
                return null;
            }, this)
                                          {
                                              AutoInvokeSuccess = true,
                                              Title = Resources.ProgressDialogUserscripts,
                                              InvokeButtonText = Resources.ProgressDialogSaveGmProperties,
                                              ProgressText = Resources.ProgressDialogSavingGmProperties,
                                              SuccessText = Resources.ProgressDialogSourceGmPropertiesSaved,
                                              SuccessAction = () =>
                                                              {
                                                                  // Both outcomes call ShowDialog with null, as the
                                                                  // code editor's progress dialog does.
                                                                  ShowDialog(null);
                                                              },
                                              ErrorAction = () =>
                                                            {
                                                                ShowDialog(null);
                                                            }
                                          };
            ShowDialog(progressDialogViewModel);
        }
    }
}
