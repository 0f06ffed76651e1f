/*
 * Lets a progress dialog pick its error text from the failure message. Each key of the supplied
 * map is tested as a substring of the exception message, and the first key found selects the
 * description, title and retry flag to show. Error fills these in, then passes control to the base
 * progress dialog's error handling.
 */
using System;
using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using System.Linq;
using Sollenix.UI.Utilities;
using SolleNix.Utils.UI.Wpf;

namespace ImportDialogs
{
    internal class ErrorMapProgressDialogViewModel : Sollenix.ViewModel.Dialogs.ProgressDialogViewModel
    {
        /// <summary>
        /// Keys are substrings to look for inside exception messages, not whole messages. In every
        /// lookup below, finding no key or finding an empty key counts as no match.
        /// </summary>
        private readonly Dictionary<string, ErrorDisplayInfo> m_ErrorConfigurationsMap;

        public ErrorMapProgressDialogViewModel(
            Dictionary<string, ErrorDisplayInfo> errorConfigurationsMap,
            Func<object> action,
            Sollenix.ViewModel.ViewModelBase parentViewModel,
            Action<Sollenix.ViewModel.ViewModelBase> showViewCommand = null,
            int width = 640,
            int height = 548) : base(action, parentViewModel, showViewCommand, width, height)
        {
            m_ErrorConfigurationsMap = errorConfigurationsMap;
        }

        protected override void Error(Exception exception)
        {
            // A lookup that finds nothing returns null, so the ?? keeps the text already set,
            // while the retry flag becomes false. base.Error runs last so that it works with the
            // mapped values already in place.
            FailText = GetErrorDescription(exception.Message) ?? FailText;
            ShouldShowRetryButton = GetShouldShowRetryButton(exception.Message);
            Title = GetTitleErrorDescription(exception.Message) ?? Title;
            base.Error(exception);
        }

        private bool GetShouldShowRetryButton(string errorText)
        {
            // With no retry caption the button stays hidden whatever the map says, and the map is
            // not consulted.
            if (string.IsNullOrEmpty(RetryButtonText))
            {
                Logger.Verbose("Retry button text is null or empty");
                return false;
            }

            var key = m_ErrorConfigurationsMap.Keys.FirstOrDefault(errorText.Contains);
            if (string.IsNullOrEmpty(key))
            {
                Logger.Verbose("Unable to get error description due to invalid text: {!}", errorText);
                return false;
            }

            return m_ErrorConfigurationsMap[key].ShouldShowRetryButton;
        }

        private string GetTitleErrorDescription(string errorText)
        {
            var key = m_ErrorConfigurationsMap.Keys.FirstOrDefault(errorText.Contains);
            if (string.IsNullOrEmpty(key))
            {
                Logger.Verbose("Unable to get title error due to invalid text: {!}", errorText);
                return null;
            }

            return m_ErrorConfigurationsMap[key].ErrorTitle;
        }

        private string GetErrorDescription(string errorText)
        {
            var key = m_ErrorConfigurationsMap.Keys.FirstOrDefault(errorText.Contains);
            if (string.IsNullOrEmpty(key))
            {
                Logger.Verbose("Unable to get error description due to invalid text: {!}", errorText);
                return null;
            }

            return m_ErrorConfigurationsMap[key].ErrorDescription;
        }
    }
}
