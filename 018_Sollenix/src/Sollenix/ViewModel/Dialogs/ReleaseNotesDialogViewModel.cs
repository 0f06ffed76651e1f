namespace Sollenix.ViewModel.Dialogs
{
    using System;
    using System.Runtime.CompilerServices;

    using SolleNix.Utils.Wpf;

    /// <summary>
    /// The release notes dialog view model.
    /// </summary>
    public class ReleaseNotesDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// The action which called when user selects that action.
        /// </summary>
        private readonly Action preferredAction;

        /// <summary>
        /// The description text.
        /// </summary>
        private string descriptionText;

        /// <summary>
        /// The update notes.
        /// </summary>
        private string updateNotes;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseNotesDialogViewModel"/> class.
        /// </summary>
        /// <param name="description">
        /// The description text.
        /// </param>
        /// <param name="notes">
        /// The update notes.
        /// </param>
        /// <param name="preferredAction">
        /// The preferred action.
        /// </param>
        /// <param name="parentViewModel">
        /// The parent View Model.
        /// </param>
        /// <param name="dialogChain">
        /// The Dialog Chain.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReleaseNotesDialogViewModel(string description, string notes, Action preferredAction, Sollenix.ViewModel.ViewModelBase parentViewModel, DialogChain dialogChain)
            : base(parentViewModel, dialogChain)
        {
            // The action may be null, which leaves the preferred choice with no effect.
            this.preferredAction = preferredAction;
            // These setters only store the field and raise no change notification. Later
            // assignments do not reach an already bound view, so set both values here in the
            // constructor.
            this.DescriptionText = description;
            this.UpdateNotes = notes;
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public override string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)] get => "UpdateDetailsDialog"; }

        /// <summary>
        /// Gets or sets the update notes.
        /// </summary>
        public string UpdateNotes { [MethodImpl(MethodImplOptions.NoInlining)] get => this.updateNotes; [MethodImpl(MethodImplOptions.NoInlining)] set => this.updateNotes = value; }

        /// <summary>
        /// Gets or sets the description text.
        /// </summary>
        public string DescriptionText { [MethodImpl(MethodImplOptions.NoInlining)] get => this.descriptionText; [MethodImpl(MethodImplOptions.NoInlining)] set => this.descriptionText = value; }

        #endregion

        #region Methods

        /// <summary>
        /// The preferred.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Preferred()
        {
            // With no action supplied, the preferred choice does nothing here and the base
            // behaviour is not called either.
            if (this.preferredAction == null)
            {
                return;
            }

            // The action runs on each invocation, so it must tolerate being called more than once
            // if the command can fire repeatedly.
            this.preferredAction();
        }

        #endregion
    }
}
