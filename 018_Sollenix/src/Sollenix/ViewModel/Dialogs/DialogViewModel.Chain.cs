namespace Sollenix.ViewModel
{
    /// <summary>
    /// The dialogs' form of the base that takes a dialog chain: a dialog made with a chain joins it,
    /// and the chain saves every dialog when it closes.
    /// </summary>
    public abstract partial class DialogViewModel
    {
        protected DialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain) : this(parentViewModel, dialogChain, true)
        {
        }

        protected DialogViewModel(ViewModelBase parentViewModel, DialogChain dialogChain, bool forceDisposingUnusedInnerDialog) : this(parentViewModel, forceDisposingUnusedInnerDialog)
        {
            DialogChain = dialogChain;
            dialogChain?.AddDialog(this);
        }

        /// <summary>
        /// Gets the chain this dialog is a step of, or null
        /// </summary>
        protected DialogChain DialogChain { get; }

        /// <summary>
        /// Keeps the dialog's changes when its chain closes with saving
        /// </summary>
        public virtual void SaveChanges()
        {
        }
    }
}
