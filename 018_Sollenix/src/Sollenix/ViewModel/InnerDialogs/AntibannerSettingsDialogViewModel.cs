/*
 * Lets the user turn three fixed antibanner filters on or off, and applies the choices only when
 * Save runs. Save pairs each flag with a filter id. ApplyFilterState then either installs an
 * uninstalled filter or sets the state of an installed one through the protection controller. Save
 * and Cancel both finish by switching to another view.
 */
using System.Windows.Input;
using Sollenix.UI;
using Sollenix.Command;
using YmooAZhRoRdX7flRPG;

namespace Sollenix.ViewModel.InnerDialogs
{
    using Sollenix.UI.Controllers;

    public class AntibannerSettingsDialogViewModel : ViewModelBase
    {
        #region Public properties

        public override string DisplayName
        {
            get { return asBIMyPo764TEYg5Ry.mwaSrS0oXQ(6972); }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel)); }
        }

        public ICommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(Save)); }
        }
        #endregion

        private void Save()
        {
            // Ids are paired with flags: 3 with spyware, 10 with useful ads, and 4 with widgets.
            // The calls run synchronously, one after another, before the view changes.
            ApplyFilterState(3, _isSpywareFilterEnabled);
            ApplyFilterState(10, _isUsefulAdFilterEnabled);
            ApplyFilterState(4, _isWidgetsFilterEnabled);

            App.ShowView(asBIMyPo764TEYg5Ry.mwaSrS0oXQ(7012));
        }

        private void Cancel()
        {
            App.ShowView(asBIMyPo764TEYg5Ry.mwaSrS0oXQ(7036));
        }

        #region Properties' backstuff

        /// <summary>
        /// Gets or sets the flag that indicates is widgets filter enabled.
        /// </summary>
        public bool IsWidgetsFilterEnabled
        {
            get { return _isWidgetsFilterEnabled; }
            // These setters raise no change notification, so values changed from code won't
            // refresh the bound UI.
            set { _isWidgetsFilterEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the flag that indicates is spyware filter enabled.
        /// </summary>
        public bool IsSpywareFilterEnabled
        {
            get { return _isSpywareFilterEnabled; }
            set { _isSpywareFilterEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the flag that indicates is useful ads filter enabled.
        /// </summary>
        public bool IsUsefulAdFilterEnabled
        {
            get { return _isUsefulAdFilterEnabled; }
            set { _isUsefulAdFilterEnabled = value; }
        }

        #endregion

        #region Private

        /// <summary>
        /// With enabled false, an uninstalled filter is left alone, so disabling never installs
        /// anything. An installed filter is switched on or off by the FilterId of the returned
        /// object.
        /// </summary>
        private void ApplyFilterState(int filterId, bool enabled)
        {
            var filter = ServiceController.Instance.AntibannerController.GetAntibannerFilterUI(filterId);
            if (!filter.IsInstalled)
            {
                if (enabled)
                {
                    ServiceController.Instance.AntibannerController.InstallFilter(filter);
                }
            }
            else
            {
                ServiceController.Instance.ProtectionController.SetAntibannerFilterStateById(filter.FilterId, enabled);
            }
        }

        #endregion

        #region Commands

        private ICommand _cancelCommand;
        private ICommand _saveCommand;
        /// <summary>
        /// The flags start false, and nothing in this class loads the current filter states. So
        /// Save with untouched flags turns off each of the three filters that is installed.
        /// </summary>
        private bool _isWidgetsFilterEnabled;
        private bool _isSpywareFilterEnabled;
        private bool _isUsefulAdFilterEnabled;

        #endregion
    }
}
