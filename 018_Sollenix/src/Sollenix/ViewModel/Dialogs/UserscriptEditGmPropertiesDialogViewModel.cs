/*
 * Lets a user view and save the GM properties of an existing userscript. The constructor fetches
 * the current properties on a FastThreadPool task and assigns them to UserscriptSource, so the
 * text can arrive after the dialog is built. Saving runs the base save, then opens a progress
 * dialog whose work updates the properties by userscript name and reloads the userscript service.
 */
namespace Sollenix.ViewModel.Dialogs
{
#region Using

using System.Runtime.CompilerServices;
using SolleNix.Utils.UI.Wpf;
using Sollenix.UI.Model;
using UserscriptUI = Sollenix.UI.Model.ExtensionUI;
using FastThreadPool = SolleNix.Utils.Base.Threading.FastThreadPool;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Threading;

#endregion

/// <summary>
/// Note: Userscript name is not editable.
/// </summary>
public class UserscriptEditGmPropertiesDialogViewModel : UserscriptEditDialogViewModel
{
    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="parent">Parent viewmodel.</param>
    /// <param name="dialogChain">Dialog chain.</param>
    /// <param name="userscript">The content of userscript.</param>
    /// <param name="userscriptService">The client userscript service.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UserscriptEditGmPropertiesDialogViewModel(
        ViewModelBase parent,
        DialogChain dialogChain,
        UserscriptUI userscript,
        IClientUserscriptService userscriptService) :
        base(parent, dialogChain, userscript, userscriptService)
    {
        // Nothing waits for this task, so the constructor returns before UserscriptSource holds
        // the fetched properties.
        FastThreadPool.SubmitTask(() =>
        {
            this.UserscriptSource = this.UserscriptService.GetUserscriptGmProperties(this.Userscript.Name);
        });
    }

    public override string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)]  get { return "UserscriptEditGmProperiesDialog"; } }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void SaveContent(string newText)
    {
        // The base save runs before the progress dialog is built, so it happens even if the later
        // update fails.
        base.SaveContent(newText);

        var progressDialog = new ProgressDialogViewModel(
            () =>
            {
                this.UserscriptService.UpdateUserscriptGmProperties(this.Userscript.Name, newText);
                // Reload runs only after UpdateUserscriptGmProperties returns without throwing.
                this.UserscriptService.Reload();

                return null;
            },
            this,
            null,
            640,
            548)
        {
            Title = Resources.ProgressDialogUserscripts,
            InvokeButtonText = Resources.ProgressDialogSaveGmProperties,
            ProgressText = Resources.ProgressDialogSavingGmProperties,
            SuccessText = Resources.ProgressDialogSourceGmPropertiesSaved,
            SuccessAction = () =>
                {
                    this.ShowDialog((ViewModelBase)null);
                },
            ErrorAction = () =>
                {
                    // Success and error both pass null to ShowDialog, so a failed save ends the
                    // same way as a successful one.
                    this.ShowDialog((ViewModelBase)null);
                },
            AutoInvokeSuccess = true
        };

        this.ShowDialog(progressDialog);
    }
}

}
