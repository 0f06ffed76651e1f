/*
 * Dialog with a title, a description and two buttons, each bound to a command that is created on
 * first use and then cached. The close button closes the dialog and then runs the optional close
 * callback. The action button runs that same close step first and only then runs the required
 * action.
 */
using System;
using System.Windows.Input;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Dialogs
{
    public class CustomUserMessageDialogViewModel : DialogViewModel
    {
        private ICommand m_DialogCommand;
        private readonly Action m_DialogAction;
        private readonly Action m_CloseDialogAction;
        private ICommand m_CloseCommand;

        public CustomUserMessageDialogViewModel(Sollenix.ViewModel.ViewModelBase parentViewModel, Action dialogAction, Action closeDialogAction = null) : base(parentViewModel)
        {
            m_DialogAction = dialogAction;
            m_CloseDialogAction = closeDialogAction;
        }

        public override string DisplayName => Resources.CustomDialogDefaultTitle;

        public string ActionButtonText { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string CloseButtonText { get; set; }

        public bool UseWarningButtonStyle { get; set; }

        public ICommand DialogCommand => m_DialogCommand ?? (m_DialogCommand = new UI.Command.DelegateCommand(DialogAction));

        public ICommand CloseCommand => m_CloseCommand ?? (m_CloseCommand = new UI.Command.DelegateCommand(DialogCloseAction));

        private void DialogCloseAction()
        {
            Close();
            if (m_CloseDialogAction == null)
            {
                return;
            }

            m_CloseDialogAction();
        }

        private void DialogAction()
        {
            DialogCloseAction();
            // Because the close step comes first, the close callback also runs whenever the action
            // button is used. m_DialogAction is called without a null check, so it must be set for
            // this button to work.
            m_DialogAction();
        }
    }
}
