/*
 * Binds the parental-control list dialog to the whitelist. The GetList and SetList overrides read
 * and replace ParentalControlSettingsUI.Whitelist, and DisplayName returns a fixed key.
 */
using Sollenix.UI.Service;

using SolleNix.Utils.UI.Wpf;
using System.Collections.Generic;

namespace Sollenix.ViewModel.Dialogs
{
    public class ParentalControlWhitelistDialogViewModel : ParentalControlListDialogViewModel
    {
        public ParentalControlWhitelistDialogViewModel(IClientSettingsService settingsService, ViewModelBase parentViewModel = null, DialogChain dialogChain = null) : base(settingsService, parentViewModel, dialogChain)
        {
        }

        public override string DisplayName
        {
            get { return "ParentalControlWhitelistDialog"; }
        }

        protected override List<string> GetList()
        {
            // Returns the stored list object itself rather than a copy.
            return ParentalControlSettingsUI.Whitelist;
        }

        protected override void SetList(List<string> list)
        {
            // Replaces the whole Whitelist reference instead of editing the existing list in
            // place.
            ParentalControlSettingsUI.Whitelist = list;
        }
    }
}
