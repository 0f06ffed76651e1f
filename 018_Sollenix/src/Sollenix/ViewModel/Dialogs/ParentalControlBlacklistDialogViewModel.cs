/*
 * Binds the parental-control list dialog to the blacklist. The GetList and SetList overrides read
 * and replace ParentalControlSettingsUI.Blacklist, and DisplayName returns a fixed key.
 */
using Sollenix.UI.Service;

using SolleNix.Utils.UI.Wpf;
using System.Collections.Generic;

namespace Sollenix.ViewModel.Dialogs
{
    public class ParentalControlBlacklistDialogViewModel : ParentalControlListDialogViewModel
    {
        public ParentalControlBlacklistDialogViewModel(IClientSettingsService settingsService, ViewModelBase parentViewModel = null, DialogChain dialogChain = null) : base(settingsService, parentViewModel, dialogChain)
        {
        }

        public override string DisplayName
        {
            get {return "ParentalControlBlacklistDialog"; }
        }

        protected override List<string> GetList()
        {
            // Returns the stored list object itself rather than a copy.
            return ParentalControlSettingsUI.Blacklist;
        }

        protected override void SetList(List<string> list)
        {
            // Replaces the whole Blacklist reference instead of editing the existing list in
            // place.
            ParentalControlSettingsUI.Blacklist = list;
        }
    }
}
