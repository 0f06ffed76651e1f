/*
 * Holds the last parental-control choices, the sensitivity level and whether safe search is on,
 * and writes them to the shared ParentalControlConfiguration only after Continue has run. Each
 * value is read from configuration the first time its property is read and is then cached in a
 * nullable field, so edits stay local until SaveChanges. BackCommand and ContinueCommand hand
 * navigation to the parent settings dialog view model. Continue sets the flag that SaveChanges
 * checks, so closing the dialog any other way leaves the configuration unchanged.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.Domain.ParentalControl;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class ParentalControlSettingsFinalDialogViewModel : AppInitViewModelBase
    {
        private readonly ParentalControlSettingsDialogViewModel _parentDialogVm;

        /// <summary>
        /// Null means not yet loaded. The SelectedSensitivityLevel getter fills it from
        /// configuration on first read, and the setter replaces it without reading.
        /// </summary>
        private ParentalControlSensitivity? _selectedSensitivityLevel;

        /// <summary>
        /// Null means not yet loaded. It is filled from configuration on first read of
        /// IsSafeSearchEnabled.
        /// </summary>
        private bool? _isSafeSearchEnabled;

        private readonly List<string> _sensitivityLevels = new List<string>();

        private ICommand _backCommand;

        private ICommand _continueCommand;

        private bool _usersDialogShown;

        public override string DisplayName
        {
            get { return "ParentalControlSettingsDialog_Users"; }
        }

        /// <summary>
        /// Writes only after Continue. If a field was never read or set, GetValueOrDefault stores
        /// the enum's default value or false rather than the value already in configuration.
        /// </summary>
        public override void SaveChanges()
        {
            if (!_usersDialogShown)
            {
                return;
            }

            ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.SelectedSensitivityLevel = _selectedSensitivityLevel.GetValueOrDefault();
            ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsSafeSearchEnabled = _isSafeSearchEnabled.GetValueOrDefault();
        }

        public IEnumerable<string> SensitivityLevels
        {
            get
            {
                return _sensitivityLevels;
            }
        }

        public bool IsSafeSearchEnabled
        {
            get
            {
                if (_isSafeSearchEnabled == null)
                {
                    _isSafeSearchEnabled = ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.IsSafeSearchEnabled;
                }

                // ReSharper disable once PossibleInvalidOperationException
                return _isSafeSearchEnabled.Value;
            }
            set { _isSafeSearchEnabled = value; }
        }

        /// <summary>
        /// Exposes the level as text for binding. The getter turns the cached enum into text with
        /// App.GetSensitivityLevelTextRepresentation, and the setter turns the text back with
        /// App.GetSensitivityFromText.
        /// </summary>
        public string SelectedSensitivityLevel
        {
            get
            {
                if (_selectedSensitivityLevel == null)
                {
                    _selectedSensitivityLevel = ServiceController.Instance.ConfigurationController.ParentalControlConfiguration.SelectedSensitivityLevel;
                }

                // ReSharper disable once PossibleInvalidOperationException
                return App.GetSensitivityLevelTextRepresentation(_selectedSensitivityLevel.Value);
            }
            set
            {
                _selectedSensitivityLevel = App.GetSensitivityFromText(value);
            }
        }

        public ICommand BackCommand
        {
            get
            {
                // The command is built on first access and the same instance is returned after
                // that.
                return _backCommand ?? (_backCommand = new DelegateCommand(() =>
                {
                    _parentDialogVm.GoBack();
                }));
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                return _continueCommand ?? (_continueCommand = new DelegateCommand(Continue));
            }
        }

        /// <summary>
        /// The flag is set before Close, so any SaveChanges from then on writes the cached values.
        /// </summary>
        private void Continue()
        {
            _usersDialogShown = true;
            _parentDialogVm.Close();
        }
    }
}
