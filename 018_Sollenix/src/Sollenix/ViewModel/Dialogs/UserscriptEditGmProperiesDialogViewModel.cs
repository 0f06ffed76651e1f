/*
 * Edits a userscript's GM properties instead of its source. Saving passes the new text to a
 * progress dialog. Its work updates the properties under the userscript's name and then reloads
 * the userscript service. On success or on error, ShowDialog(null) is called. A private helper
 * reads the current GM properties into UserscriptSource.
 */
namespace Sollenix.ViewModel.Dialogs
{
    #region

    using Sollenix.Commons;
    using Sollenix.Commons.Threading;
    using Sollenix.Helpers;
    using Sollenix.Model;
    using Sollenix.UI.Model;
    using Sollenix.UI.Properties;

    #endregion

    /// <summary>
    ///     Represents viewmodel for userscript editor ui
    /// </summary>
    public class UserscriptEditGmProperiesDialogViewModel : UserscriptEditDialogViewModel
    {
        #region Properties

        /// <inheritdoc />
        public override string DisplayName
        {
            get { return "UserscriptEditGmProperiesDialog"; }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void SaveContent(string newText)
        {
            base.SaveContent(newText);

            var progress = new ProgressDialogViewModel(
                () =>
                {
                    // The update uses Userscript.Name, so the text goes to the script this dialog
                    // was opened for.
                    UserscriptService.UpdateUsescriptGmProperties(Userscript.Name, newText);
                    // The reload runs only after the update has returned.
                    UserscriptService.Reload();

                    // The work gives the dialog no result value.
                    return null;
                },
                this,
                null,
                630,
                435)
                               {
                                   AutoInvokeSuccess = true,
                                   Title = Resources.ProgressDialogUserscripts,
                                   InvokeButtonText = Resources.ProgressDialogSaveGmProperties,
                                   ProgressText = Resources.ProgressDialogSavingGmProperties,
                                   SuccessText = Resources.ProgressDialogSourceGmPropertiesSaved,
                                   SuccessAction = () => ShowDialog(null),
                                   ErrorAction = () => ShowDialog(null)
                               };
           
            ShowDialog(progress);
        }

        #endregion

        /// <summary>
        ///     Fills userscript source with its GM properties
        /// </summary>
        private void FillUserscriptSource()
        {
            // Replaces the editor text with the stored GM properties of the named userscript.
            UserscriptSource = UserscriptService.GetUserscriptGmProperties(Userscript.Name);
        }
    }
}
