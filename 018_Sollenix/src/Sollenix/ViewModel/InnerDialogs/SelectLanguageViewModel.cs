/*
 * Provides one step of the app-init dialog, where the user picks the UI language. Setting
 * SelectedLanguage applies the culture and refreshes localization at once, but nothing is written
 * to configuration yet. Continue marks the choice for saving and advances the dialog, and
 * SaveChanges then persists it. Skip steps back without marking, so a later SaveChanges call
 * writes nothing.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Sollenix.Commons.Culture;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using System.Reflection;
using System.Globalization;
using Sollenix.UI.Controllers.Interfaces;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class SelectLanguageViewModel:AppInitViewModelBase
    {
        private readonly AppInitDialogViewModel _dialog;
        private string _selectedLanguage;
        private ICommand _continueCommand;
        private ICommand _skipCommand;
        /// <summary>
        /// Set only by Continue. Until then, SaveChanges leaves configuration and protection state
        /// untouched.
        /// </summary>
        private bool _needSaveChanges;

        public override string DisplayName
        {
            get
            {
                return MethodInfo.GetCurrentMethod().DeclaringType.Name;
            }
        }

        /// <summary>
        /// Gets or sets current selected language code
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                // On first read this falls back to the locale from GetAppropriateLocale(null) and
                // caches its FullName, so later reads never re-evaluate the default.
                return this._selectedLanguage ??
                       (this._selectedLanguage = Localization.GetAppropriateLocale(null).FullName);
            }
            set
            {
                this._selectedLanguage = value;
                // The new language takes effect immediately, whether or not it is later saved.
                this.RefreshCultureInfo();
                this.RefreshLocalization();
            }
        }

        /// <summary>
        /// Gets supported app languages
        /// </summary>
        public List<LocaleInfoUI> Languages
        {
            get
            {
                // Builds a fresh list of wrappers on every read.
                return Localization.Locales.ConvertAll(e => new LocaleInfoUI(e));
            }
        }

        public string SelectedLocaleFlagUri
        {
            get
            {
                // A selected code that matches no entry in Locales falls back to DefaultLocale, so
                // a flag path is still returned.
                var locale =
                    new LocaleInfoUI(Localization.Locales.Find(e => e.FullName == this.SelectedLanguage) ??
                                     Localization.DefaultLocale);
                return locale.FlagPath;
            }
        }

        public bool IsSubheaderExists
        {
            get {
                // This flag and IsHeaderWithoutSubheader are exact complements, both based on
                // whether the localized subheader text is empty.
                return !string.IsNullOrEmpty(Resources.
                        AppInitSelectLanguageSubHeader);
            }
        }

        public bool IsHeaderWithoutSubheader
        {
            get
            {
                return string.IsNullOrEmpty(Resources.
                    AppInitSelectLanguageSubHeader);
            }
        }

        public ICommand ContinueCommand
        {
            // Created once on first access and reused afterwards.
            get { return this._continueCommand ?? (this._continueCommand = new DelegateCommand(this.Continue)); }
        }

        public ICommand SkipCommand
        {
            get { return this._skipCommand ?? (this._skipCommand = new DelegateCommand(this.Skip)); }
        }

        public override void SaveChanges()
        {
            // False unless Continue ran, so leaving the step by Skip saves nothing.
            if (_needSaveChanges)
            {
                ServiceController.Instance.ConfigurationController.SelectedLanguage = this.SelectedLanguage;

                // Configuration and protection state are both written out immediately.
                ServiceController.Instance.ConfigurationController.SaveConfigurationChangesNow();
                ServiceController.Instance.ProtectionController.SaveProtectionStateNow();
            }
        }

        private void Skip()
        {
            // Moves the dialog back without setting _needSaveChanges.
            this._dialog.GoToPrevStep();
        }

        private void Continue()
        {
            this._needSaveChanges = true;
            this._dialog.GoToNextStep();
        }

        /// <summary>
        /// Refreshes CultureInfo of Core
        /// </summary>
        private void RefreshCultureInfo()
        {
            var locale =
                Localization.GetByName(this._selectedLanguage);
            // The lookup uses the full name, but the culture is built from the locale's ShortName.
            Localization.ApplicationLanguage = new CultureInfo(locale.ShortName);
        }
    }
}
