/*
 * Lets the user edit a userscript's source code in a dialog. The constructor loads the current
 * code on a background thread. Saving passes the new text to the base class, then opens a progress
 * dialog that stores the code and reloads the userscripts.
 */
using System.Runtime.CompilerServices;
using Sollenix.UI.Model;
using UserscriptUI = Sollenix.UI.Model.ExtensionUI;
using FastThreadPool = SolleNix.Utils.Base.Threading.FastThreadPool;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.ViewModel.Dialogs
{
    public class UserscriptEditCodeDialogViewModel : UserscriptEditDialogViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserscriptEditCodeDialogViewModel(
            ViewModelBase parent,
            DialogChain dialogChain,
            UserscriptUI userscript,
            IClientUserscriptService userscriptService)
            : base(parent, dialogChain, userscript, userscriptService)
        {
            // The fetch runs as a submitted task, so UserscriptSource may be assigned only after
            // the constructor has returned.
            FastThreadPool.SubmitTask(
                () => UserscriptSource = UserscriptService.GetUserscriptCode(Userscript.Name));
        }

        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "UserscriptEditCodeDialog";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SaveContent(string newText)
        {
            // The save lambda below captures this local and runs later, inside the progress
            // dialog.
            var value = newText;
            base.SaveContent(value);

            var progressDialog = new ProgressDialogViewModel(
                () =>
                    {
                        // The update runs before Reload, so the reload sees the newly saved code.
                        UserscriptService.UpdateUserscriptCode(Userscript.Name, value);
                        UserscriptService.Reload();
                        return null;
                    },
                this,
                null,
                640,
                548)
                {
                    AutoInvokeSuccess = true,
                    Title = Resources.ProgressDialogUserscripts,
                    InvokeButtonText = Resources.ProgressDialogSaveSourceCode,
                    ProgressText = Resources.ProgressDialogSavingSourceCode,
                    SuccessText = Resources.ProgressDialogSourceCodeSaved,
                    SuccessAction = () => this.ShowDialog(null),
                    ErrorAction = () => this.ShowDialog(null)
                };

            // The progress dialog starts the save.
            this.ShowDialog(progressDialog);
        }
    }
}
