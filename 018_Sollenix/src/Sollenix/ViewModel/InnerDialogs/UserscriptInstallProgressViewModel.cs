/*
 * Reacts to userscript controller events while a userscript is installed, edited or reloaded,
 * showing success or error balloons and then returning to the userscript install dialog. The
 * progress state decides which success event belongs to this instance. When disposed, the instance
 * detaches the success handler that matches its state along with the error handler that every
 * state shares. Every handler ends by showing the install inner dialog view, so the user always
 * lands back on the same dialog.
 */
using Sollenix.Command;
using Sollenix.Domain.EventArguments;
using Sollenix.UI.Controllers;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.InnerDialogs
{
    /// <summary>
    /// Represents userscript installation view model
    /// </summary>
    public class UserscriptInstallProgressViewModel : ViewModelBase
    {
        #region Nested declarations

        // Userscript install progress state
        public enum ProgressState
        {
            /// <summary>
            /// Install pairs with the install-success event, while Edit and Reload both pair with
            /// the list-changed event but use different handlers for it.
            /// </summary>
            Install, Edit, Reload
        }

        #endregion

        #region Fields

        // Current progress state
        private readonly ProgressState _progressState;

        // Path to file for installation
        private readonly string _path;

        #endregion

        #region Properties

        /// <summary>
        /// ViewModel name
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.UserscriptInstall; }
        }

        /// <summary>
        /// Path to file for installation, never null
        /// </summary>
        private string UserscriptPath
        {
            // Coalesces a null path to an empty string, so callers such as the reload balloon
            // never get null here.
            get { return _path ?? string.Empty; }
        }

        #endregion
                
        #region Init

        /// <summary>
        /// Unsubscribes from userscript events when disposed
        /// </summary>
        protected override void OnDispose()
        {
            // The base cleanup runs first, and the handler removal follows it.
            base.OnDispose();

            var source = ServiceController.Instance;
            // With no controller there is nothing to detach from, so the method returns early.
            if (source.UserscriptController == null) return;

            // Each branch removes a different success handler but the same error handler, so a new
            // state needs its own case here or its handlers stay attached.
            switch (_progressState)
            {
                case ProgressState.Edit:
                    source.UserscriptController.UserscriptsListChanged -= UserscriptsListChanged;
                    source.UserscriptController.ErrorWhileInstallUserscript -= OnErrorWhileInstallUserscript;
                    break;
                case ProgressState.Install:
                        source.UserscriptController.SuccessInstallUserscript -= OnSuccessInstallUserscript;
                        source.UserscriptController.ErrorWhileInstallUserscript -= OnErrorWhileInstallUserscript;
                    break;
                case ProgressState.Reload:
                    source.UserscriptController.UserscriptsListChanged -= UserscriptsListChangedForReload;
                    source.UserscriptController.ErrorWhileInstallUserscript -= OnErrorWhileInstallUserscript;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Handler for userscript reload success event
        /// </summary>
        private void UserscriptsListChangedForReload(object sender, UserscriptsListChangedEventArgs e)
        {
            // The view switches back to the dialog before the balloon shows which path was
            // reloaded.
            App.ShowView(InnerDialogType.UserscriptInstall);
            App.ShowInfoBalloon(Resources.UserscriptReloadSuccessTitle, string.Format(Resources.UserscriptReloadSuccessText, UserscriptPath));
        }

        /// <summary>
        /// Handler for userscripts list change after editing
        /// </summary>
        private void UserscriptsListChanged(object sender, UserscriptsListChangedEventArgs e)
        {
            App.ShowView(InnerDialogType.UserscriptInstall);
        }

        /// <summary>
        /// Handler for userscript install success event
        /// </summary>
        private void OnSuccessInstallUserscript(object sender, UserscriptInstalledEventArgs e)
        {
            // The userscript name comes from the event arguments, not from the stored path.
            string msg = string.Format(Resources.UserscriptsInstallSuccessText, e.UserscriptInfo.Name);

            App.ShowInfoBalloon(Resources.UserscriptsInstallSuccessCaption, msg);
            App.ShowView(InnerDialogType.UserscriptInstall);
        }

        /// <summary>
        /// Handler for userscript install error event
        /// </summary>
        private void OnErrorWhileInstallUserscript(object sender, UserscriptInstallationErrorEventArgs e)
        {
            // The balloon shows only fixed resource text, and the view then goes back to the
            // install dialog, as the success handlers do.
            App.ShowErrorBalloon(Resources.UserscriptsInstallErrorCaption, Resources.UserscriptsInstallErrorText, null);
            App.ShowView(InnerDialogType.UserscriptInstall);
        }
    }
}
