/*
 * Keeps an ordered list of dialog view models and steps forward or back through it, showing one
 * dialog at a time through App.ShowInnerDialogView. NextStep and PreviousStep compute the
 * neighbouring index and close the chain when it falls outside the list. Otherwise they hand off
 * to ShowDialogWithIndex, which alone updates the stored index. Close saves every dialog when
 * asked, then clears the inner view by showing null.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Common;
using static Sollenix.Commons.Lang.ExceptionUtils;
using SolleNix.Utils.Logging;

namespace Sollenix.ViewModel
{
    public class DialogChain
    {
        //current dialog index in chain
        private int currentDialogIndex;

        /// <summary>
        /// List of dialogs in this dialog chain
        /// </summary>
        private readonly List<DialogViewModel> dialogs;

        #region constructors

        /// <summary>
        /// Chain constructor
        /// </summary>
        public DialogChain()
        {
            dialogs = new List<DialogViewModel>();
        }

        #endregion

        /// <summary>
        /// Add dialog to dialog chain
        /// </summary>
        /// <param name="dialog">New dialog</param>
        public void AddDialog(DialogViewModel dialog)
        {
            dialogs.Add(dialog);
        }

        /// <summary>
        /// Remove dialog from dialog chain
        /// </summary>
        /// <param name="dialog">Dialog</param>
        public void RemoveDialog(DialogViewModel dialog)
        {
            dialogs.Remove(dialog);
        }

        /// <summary>
        /// Show next step dialog in dialog chain
        /// </summary>
        public void NextStep()
        {
            try
            {
                // With three dialogs and the index at 2, this gives 3, which reaches the count and
                // closes the chain with saving.
                var nextDialogIndex = this.currentDialogIndex + 1;
                if (nextDialogIndex < 0)
                {
                    Logger.Error("Invalid next dialog index, try to open dialog with index: {0}, on dialog count: {1}.", nextDialogIndex, this.dialogs.Count);
                    this.Close(true);
                    return;
                }

                if (nextDialogIndex >= this.dialogs.Count)
                {
                    Logger.Info("All steps were.");
                    this.Close(true);
                    return;
                }

                this.ShowDialogWithIndex(nextDialogIndex);
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                // Any failure, including one thrown while showing the dialog, closes the chain
                // without saving any dialog's changes.
                Logger.Error("Error on show next step in dialog chain: {0}.", ex.FormatException());
                this.Close(false);
            }
        }

        /// <summary>
        /// Show previous step dialog in dialog chain
        /// </summary>
        public void PreviousStep()
        {
            try
            {
                var nextDialogIndex = this.currentDialogIndex - 1;
                if (nextDialogIndex >= this.dialogs.Count)
                {
                    Logger.Error("Invalid next dialog index, try to open dialog with index: {0}, on dialog count: {1}.", nextDialogIndex, this.dialogs.Count);
                    this.Close(true);
                    return;
                }

                // From index 0 the previous index is -1, so going back from the first step closes
                // the chain and still saves changes.
                if (nextDialogIndex < 0)
                {
                    Logger.Info("Can't go back from first wizard step, close dialog.");
                    this.Close(true);
                    return;
                }

                this.ShowDialogWithIndex(nextDialogIndex);
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                Logger.Error("Error on show previous step in dialog chain: {0}.", ex.FormatException());
                this.Close(false);
            }
        }

        private void ShowDialogWithIndex(int index)
        {
            Logger.Verbose("Show dialog with index: {0}.", index);
            var dialog = this.dialogs[index];
            App.ShowInnerDialogView(dialog, true);

            // The index is stored only after the show call returns, so if showing throws, the
            // chain keeps its earlier index before the catch closes it.
            this.currentDialogIndex = index;
            Logger.Verbose("Current dialog is: {0}.", dialog.DisplayName);
        }

        /// <summary>
        /// Close dialog chain
        /// </summary>
        /// <param name="saveChanges">Whether to preserve changes (parameters in dialogs) or not</param>
        public void Close(bool saveChanges = true)
        {
            Logger.Verbose("Close dialog chain.");
            if (saveChanges)
            {
                Logger.Verbose("Save changes.");
                // Saves every dialog in the list, not only those that were shown.
                foreach (var dialog in this.dialogs)
                {
                    dialog.SaveChanges();
                }
            }

            // Showing null replaces whatever dialog is displayed, ending the chain's display
            // whether or not changes were saved.
            App.ShowInnerDialogView(null, true);
        }
    }
}
