/*
 * Backs the usage-data dialog by supplying two formatted-text models and a close command. The
 * close command only raises CloseRequested and leaves closing the window to whoever subscribes.
 * The privacy note's action opens the installer privacy link in a browser.
 */
using System;
using System.Windows.Input;
using Sollenix.Burn.Command;
using Sollenix.Burn.Models;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Commands;
using SolleNix.Utils.Installer.Bootstrap;
using SolleNix.Utils.UI.Wpf;
using SolleNix.Utils.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Sollenix.Burn.ViewModels
{
    public class AppUsageDataDialogViewModel : AbstractNotifyPropertyChanged
    {
        public AppUsageDataDialogViewModel()
        {
            
            // The disable text depends on the bundle version: a WixBundleVersion of 7.1.0 starts
            // with 7. and picks the App7 text, while 8.0.0 picks the general one.
            var disableText = ((BootstrapperApplication)BootstrapperApplicationBase.Instance).Engine.VersionVariables["WixBundleVersion"].ToString().StartsWith("7.")
                ? Properties.Resources.App7UsageDataDisableText
                : Properties.Resources.AppUsageDataDisableText;

            // Its single action map carries a no-op action.
            DisableTextModel = new FormattedTextViewModel(disableText, [
                new TextActionMap(null, () => { })
            ]);
        }

        /// <summary>
        /// Created lazily; the parameter passed to the command is ignored.
        /// </summary>
        public ICommand CloseCommand => m_CloseCommand ??= new DelegateCommand<object>(Close);

        public FormattedTextViewModel DisableTextModel { get; }
        
        public FormattedTextViewModel PrivacyPolicyTextViewModel
        {
            get
            {
                // Created on first read and reused afterwards.
                if (m_PrivacyPolicyTextViewModel is not null)
                {
                    return m_PrivacyPolicyTextViewModel;
                }

                  m_PrivacyPolicyTextViewModel = new FormattedTextViewModel(Properties.Resources.AppUsageDataPrivacyNote, [
                        new TextActionMap(null, OpenPrivacyPolicy)
                ]);
                return m_PrivacyPolicyTextViewModel;
            }
        }

        public event Action CloseRequested;

        private ICommand m_CloseCommand;
        private FormattedTextViewModel m_PrivacyPolicyTextViewModel;

        private void Close(object parameter)
        {
            CloseRequested?.Invoke();
        }

        private void OpenPrivacyPolicy()
        {
            BrowserUtils.OpenBrowser(ForwardLinks.PrivacyInstallerLink);
        }
    }
}
