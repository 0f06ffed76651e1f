/*
 * Backs a dialog that lists SSL exclusions from the shared configuration controller, and offers a
 * command that closes it by switching back to the main view.
 */
using System.Runtime.CompilerServices;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using System.Windows.Data;
using System.Windows.Input;
using Sollenix.UI.Controllers.Interfaces;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class SslExclusionDialogViewModel : ViewModelBase
    {
        private ICommand closeCommand;

        private CollectionViewSource sslExclusions;

        public override string DisplayName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SslExclusionDialogViewModel_VM"; }
        }

        public ICommand CloseCommand
        {
            // Created on first read and reused afterwards, so every binding gets the same command
            // instance.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return closeCommand ?? (closeCommand = new DelegateCommand(ActionClose)); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActionClose()
        {
            App.ShowView("MainView_VM");
        }

        public CollectionViewSource SslExclusions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Built once on first read. Source takes the collection reference at that moment,
                // so a later replacement of ConfigurationController.SslExclusions is not seen
                // here.
                if (sslExclusions == null)
                {
                    sslExclusions = new CollectionViewSource
                    {
                        Source = ServiceController.Instance.ConfigurationController.SslExclusions
                    };
                }

                return sslExclusions;
            }
        }
    }
}
