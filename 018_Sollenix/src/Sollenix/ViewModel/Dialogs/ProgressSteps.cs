namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Steps of the progress dialog: the action runs (the dialog opens on it and a retry goes
    /// back to it), then ends in success or failure
    /// </summary>
    public enum ProgressSteps
    {
        SendingStep,
        SuccessStep,
        FailStep
    }
}
