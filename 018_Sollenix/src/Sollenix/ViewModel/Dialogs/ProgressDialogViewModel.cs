using System;
using System.Threading;
using Sollenix.UI.Command;
using AsyncDelegateCommand = Sollenix.UI.Command.AsyncDelegateCommand;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Commands;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// ViewModel of dialog that execute apponent viewModel command 
    /// </summary>
    public class ProgressDialogViewModel : ViewModelBase
    {
        #region field

        /// <summary>
        /// The action never starts sooner than 50 ms after Execute, including on retry.
        /// </summary>
        private const int MIN_DURATION_MILLISEC = 50;
        private readonly ViewModelBase m_ParentViewModel;
        private DelegateCommand m_CloseCommand;
        private AsyncDelegateCommand m_CommandToInvoke;
        private string m_FailText;
        private int m_Height;
        private string m_InvokeButtonText;
        private ProgressSteps m_ProgressStep;
        private string m_ProgressText;
        private bool m_CanClose;
        private string m_RetryButtonText;
        private DelegateCommand m_RetryCommand;
        private readonly Action<ViewModelBase> m_ShowCommand;
        private string m_SuccessText;
        private string m_Title;
        private int m_Width;
        private string m_MainButtonText;

        private bool m_ShouldShowRetryButton;

        #endregion

        #region ctor

        /// <summary>
        /// Construct view from parameters. Begin invoke action for command using AsyncDelegateCommand. 
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="parentViewModel">Parent view model</param>
        /// <param name="showViewCommand">Action to invoke when content changed - set to null to close dialog</param>
        /// <param name="width">Dialog window width</param>
        /// <param name="height">Dialog window height</param>
        public ProgressDialogViewModel(Func<object> action, ViewModelBase parentViewModel, Action<ViewModelBase> showViewCommand = null, int width =640, int height = 548)
        {
            m_ParentViewModel = parentViewModel;
            // Close passes null to this command, so a default is always needed.
            if (showViewCommand == null)
            {
                showViewCommand = ShowDialog;
            }
            m_ShowCommand = showViewCommand;
            // Completed runs on success and Error on failure. Both receive the result or the
            // exception of this action.
            CommandToInvoke = new AsyncDelegateCommand(() =>
            {
                Thread.Sleep(MIN_DURATION_MILLISEC);
                return action();
            }, null,Completed, Error);
            RetryCommand = new DelegateCommand(Retry);
            CloseCommand = new DelegateCommand(Close);
            // Execution starts before any object initializer values (FailText, SuccessAction,
            // ErrorAction and so on) are assigned. Completed and Error read them only when the
            // action finishes.
            CommandToInvoke.Execute(null);
            // These are set after Execute, and initializer values override them. Height and Width
            // raise no change notification.
            m_Width = width;
            m_CanClose = true;
            m_Height = height;
        }

        public bool AutoInvokeSuccess { get; set; }

        #endregion

        #region public properties

        /// <summary>
        /// Command, that close dialog after complete execution action 
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get { return m_CloseCommand; }
            set
            {
                m_CloseCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Action, that are executed
        /// </summary>
        public AsyncDelegateCommand CommandToInvoke
        {
            get { return m_CommandToInvoke; }
            set
            {
                m_CommandToInvoke = value;
                OnPropertyChanged();
            }
        }

        public override string DisplayName => Resources.ProgressDialogTitle;

        /// <summary>
        /// Test, that should show if error occurred
        /// </summary>
        public string FailText
        {
            get { return m_FailText; }
            set
            {
                m_FailText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Dialog window height
        /// </summary>
        public int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>
        /// Button text before invoke
        /// </summary>
        public string InvokeButtonText
        {
            get { return m_InvokeButtonText; }
            set
            {
                m_InvokeButtonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Can user close this dialog
        /// </summary>
        public bool CanClose
        {
            get { return m_CanClose; }
            set
            {
                m_CanClose = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command progress step
        /// </summary>
        public virtual ProgressSteps ProgressStep
        {
            get { return m_ProgressStep; }
            set
            {
                // Title is announced too, because a derived class may compute Title from the step.
                m_ProgressStep = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Title));
            }
        }

        public string MainButtonText
        {
            // This lazily defaults to the close-button text. Setting null brings the default back
            // on the next read.
            get => m_MainButtonText ?? (m_MainButtonText = Resources.ProgressDialogCloseButton);
            set
            {
                m_MainButtonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Text that shows when command progress
        /// </summary>
        public string ProgressText
        {
            get { return m_ProgressText; }
            set
            {
                m_ProgressText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Text for retry button
        /// </summary>
        public string RetryButtonText
        {
            get { return m_RetryButtonText; }
            set
            {
                m_RetryButtonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The retry button's caption under the name the support and settings dialogs set it by.
        /// </summary>
        public string RepeatButtonText
        {
            get => RetryButtonText;
            set => RetryButtonText = value;
        }

        /// <summary>
        /// Retry execution command
        /// </summary>
        public DelegateCommand RetryCommand
        {
            get { return m_RetryCommand; }
            private set
            {
                m_RetryCommand = value;
                OnPropertyChanged();
            }
        }

        public Action SuccessAction { get; set; }

        public Action ErrorAction { get; set; }

        /// <summary>
        /// Success text
        /// </summary>
        public string SuccessText
        {
            get { return m_SuccessText; }
            set
            {
                m_SuccessText = value;
                OnPropertyChanged();
            }
        }

        public virtual string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Dialog window width
        /// </summary>
        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Cancel task progress and close the dialog
        /// </summary>
        protected void Close()
        {
            // The running action is cancelled before the dialog is hidden.
            CommandToInvoke.Cancel();
            m_ShowCommand(null);
        }

        /// <summary>
        /// Invoke when task completed. Change progress step to success and set close command to SuccessAction
        /// </summary>
        void Completed(object o)
        {
            CanClose = true;

            ProgressStep = ProgressSteps.SuccessStep;
            // Without a SuccessAction, the existing CloseCommand is kept and AutoInvokeSuccess has
            // no effect.
            if (SuccessAction == null) return;
            CloseCommand = new DelegateCommand(SuccessAction);
            // SuccessAction is then both run right away and kept as the close command.
            if (AutoInvokeSuccess)
            {
                SuccessAction();
            }
        }

        /// <summary>
        /// Invoke when task completed with error 
        /// </summary>
        /// <param name="exception">Exception object from task</param>
        protected virtual void Error(Exception exception)
        {
            CanClose = true;

            // A caller-set FailText takes priority, and the exception message is only a fallback.
            // FailText is never cleared, so a failed retry keeps the earlier text.
            if (FailText == null) FailText = exception.Message;
            if (ButtonErrorText != null)
                MainButtonText = ButtonErrorText;
            ProgressStep = ProgressSteps.FailStep;
            // Without an ErrorAction, the existing CloseCommand stays in place.
            if (ErrorAction != null) CloseCommand = new DelegateCommand(ErrorAction);
        }

        public bool ShouldShowRetryButton
        {
            get { return m_ShouldShowRetryButton; }
            set
            {
                m_ShouldShowRetryButton = value;
                OnPropertyChanged();
            }
        }

        public bool ShowCancelButton { get; set; }

        public string ButtonErrorText { get; set; }

        /// <summary>
        /// Retry task on action
        /// </summary>
        private void Retry()
        {
            // Reruns the same action, including the 50 ms delay. FailText and the button text from
            // a previous error are not reset.
            ProgressStep = ProgressSteps.SendingStep;  
            CommandToInvoke.Execute(null);
        }        

        #endregion
    }
}
