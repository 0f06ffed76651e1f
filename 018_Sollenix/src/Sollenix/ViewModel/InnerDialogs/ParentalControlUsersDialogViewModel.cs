/*
 * Shows a copy of the configured Windows users for editing. After Continue is pressed, it copies
 * each edited Status back onto the configured user with the same name. Users builds the editable
 * WindowsUserUi list on first access by copying DisplayName, Image, Name and Status from
 * ConfigurationController.WindowsUsers, so edits stay out of configuration until SaveChanges. Back
 * and Continue pass navigation to the parent settings dialog view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Controllers;
using Sollenix.UI.Model;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class ParentalControlUsersDialogViewModel : AppInitViewModelBase
    {
        public override string DisplayName
        {
            get { return "ParentalControlSettingsDialog_Users"; }
        }

        /// <summary>
        /// Matches entries by Name using FirstOrDefault. A UI entry with no configured user of that
        /// name is skipped. If names repeat, only the first configured match gets the Status.
        /// </summary>
        public override void SaveChanges()
        {
            if (!_continueButtonPressed)
            {
                return;
            }

            foreach (var windowsUserUi in _users)
            {
                var windowsUserFromSettings = ServiceController.Instance.ConfigurationController.WindowsUsers.FirstOrDefault(user => user.Name == windowsUserUi.Name);

                if (windowsUserFromSettings != null)
                {
                    windowsUserFromSettings.Status = windowsUserUi.Status;
                }
            }
        }

        private ICommand _backCommand;

        private ICommand _continueCommand;

        private readonly ParentalControlSettingsDialogViewModel _parentDialogVm;

        /// <summary>
        /// Null until Users is first read. After that the same list is returned, so edits made
        /// through bindings stay in it.
        /// </summary>
        private List<WindowsUserUi> _users;

        private bool _continueButtonPressed;

        public ICommand BackCommand
        {
            get
            {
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
        /// The flag is set before Close, so any SaveChanges from then on copies the statuses back.
        /// </summary>
        private void Continue()
        {
            _continueButtonPressed = true;
            _parentDialogVm.Close();
        }

        public List<WindowsUserUi> Users
        {
            get
            {
                if (_users == null)
                {
                    _users = new List<WindowsUserUi>();
                    // The snapshot is taken once. Users added to configuration later do not show
                    // up in this list.
                    foreach (var user in ServiceController.Instance.ConfigurationController.WindowsUsers)
                    {
                        var u = new WindowsUserUi
                        {
                            DisplayName = user.DisplayName,
                            Image = user.Image,
                            Name = user.Name,
                            Status = user.Status
                        };

                        _users.Add(u);
                    }
                }

                return _users;
            }
        }
    }
}
