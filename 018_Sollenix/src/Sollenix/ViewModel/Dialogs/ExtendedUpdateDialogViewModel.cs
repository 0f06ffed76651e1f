using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollenix.UI.Model;
using ViewModelBase = Sollenix.ViewModel.ViewModelBase;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Class ExtendedUpdateDialogViewModel.
    /// </summary>
    public class ExtendedUpdateDialogViewModel : DialogViewModel
    {
        #region Fields

        /// <summary>
        /// May be null. Preferred then does nothing.
        /// </summary>
        private readonly Action preferredAction;

        private List<UpdateResultUI> updateNotes;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedUpdateDialogViewModel" /> class.
        /// </summary>
        /// <param name="updateFilters">The update result UI filters.</param>
        /// <param name="updateUserscripts">The update result UI userscripts.</param>
        /// <param name="preferredAction">The preferred action.</param>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="dialogChain">The dialog chain.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExtendedUpdateDialogViewModel(List<UpdateResultUI> updateFilters, List<UpdateResultUI> updateUserscripts, 
            Action preferredAction, ViewModelBase parentViewModel, DialogChain dialogChain) 
            : base(parentViewModel, dialogChain)
        {
            this.preferredAction = preferredAction;
            // Filters come first, then userscripts, each in its own list order. A null list makes
            // AddRange throw, so both lists must be non-null.
            var list = new List<UpdateResultUI>();
            list.AddRange(updateFilters);
            list.AddRange(updateUserscripts);
            UpdateNotes = list;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Called when [preferred].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // A missing action turns the preferred choice into a no-op rather than an error.
            if (preferredAction == null)
            {
                return;
            }

            preferredAction.Invoke();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "UpdateDetailsDialog"; }
        }

        /// <summary>
        /// Gets and sets the update notes.
        /// </summary>
        /// <value>The update notes.</value>
        public List<UpdateResultUI> UpdateNotes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return updateNotes; }
            // This setter raises no change notification, so bound views keep the list assigned by
            // the constructor even if it is replaced later.
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { updateNotes = value; }
        }
        #endregion
    }
}
