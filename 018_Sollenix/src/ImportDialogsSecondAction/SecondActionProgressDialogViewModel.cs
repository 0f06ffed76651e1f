/*
 * Adds a second button to the error-mapped progress dialog. When a failure message contains any
 * string from the configured error list, the main button gets a new caption and the configured
 * command, and a second button appears. Other failures get only the base handling plus a log
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.UI.Utilities;
using ImportDialogs;

namespace ImportDialogsSecondAction
{
  internal class SecondActionProgressDialogViewModel : ErrorMapProgressDialogViewModel
  {
        private readonly List<string> m_ErrorList;

        public SecondActionProgressDialogViewModel(Sollenix.Helpers.SecondActionButtonConfiguration secondActionButtonConfiguration, Dictionary<string, ErrorDisplayInfo> errorConfigurationsMap,
          Func<object> action, Sollenix.ViewModel.ViewModelBase parentViewModel,
            Action<Sollenix.ViewModel.ViewModelBase> showViewCommand = null, int width = 640,
            int height = 548) : base(errorConfigurationsMap, action, parentViewModel, showViewCommand, width, height)
        {
            ButtonText = secondActionButtonConfiguration.ButtonText;
            ButtonCommand = secondActionButtonConfiguration.MainButtonCommand;
            m_ErrorList = secondActionButtonConfiguration.ErrorList;
            SecondButtonCommand = secondActionButtonConfiguration.SecondButtonCommand;
        }

        public Sollenix.UI.Command.DelegateCommand SecondButtonCommand { get; private set; }

        public bool IsHorizontalButtonOrientation { get; private set; }

        public bool ShowSecondButton { get; private set; }

        public string ButtonText { get; private set; }

        public Sollenix.UI.Command.DelegateCommand ButtonCommand { get; private set; }

        protected override void Error(Exception exception)
        {
            // The base handling runs first, so the mapped title, text and retry flag are set
            // before the buttons change.
            base.Error(exception);

            if (IsExceptionHandled(exception.Message))
            {
                ShowSecondButton = true;
                // A null configured caption keeps the current main button text.
                MainButtonText = ButtonText ?? MainButtonText;
                CloseCommand = ButtonCommand;
                IsHorizontalButtonOrientation = true;
                OnPropertyChanged(nameof(ShowSecondButton));
                OnPropertyChanged(nameof(ButtonText));
            }
            else
            {
                SolleNix.Utils.Base.Logging.Logger.Verbose("Unhandled error occurred in second action button dialog: {!}", exception.Message);
            }
        }

        private bool IsExceptionHandled(string exceptionText)
        {
            // A null list means no error counts as handled. Otherwise the first list entry that is
            // a substring of the message decides, and FirstOrDefault yields null when none is.
            return m_ErrorList != null && m_ErrorList.FirstOrDefault(exceptionText.Contains) != null;
        }
    }
}
