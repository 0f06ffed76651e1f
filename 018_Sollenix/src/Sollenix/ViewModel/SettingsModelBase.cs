/*
 * Base for settings view models that exposes enabled, visible and icon state. Every setter stores
 * its value and raises notification for IsAvailable, so bindings on that property refresh.
 * IsEnabled and IsVisible also notify for themselves.
 */
namespace Sollenix.ViewModel
{
    using SolleNix.Utils.UI.Wpf;

    public abstract class SettingsModelBase : ViewModelBase
    {
        #region private fields

        /// <summary>
        /// Nullable, so the enabled state can be unset as well as true or false.
        /// </summary>
        private bool? m_IsEnabled;

        private string m_IconKey;

        /// <summary>
        /// Starts true, so a new instance is visible; the other two fields start null.
        /// </summary>
        private bool m_IsVisible = true;

        #endregion

        #region public properties

        public bool? IsEnabled
        {
            get => this.m_IsEnabled;
            set
            {
                this.m_IsEnabled = value;
                this.OnPropertyChanged(nameof(this.IsEnabled));
                this.OnPropertyChanged("IsAvailable");
            }
        }

        public bool IsVisible
        {
            get => this.m_IsVisible;
            set
            {
                this.m_IsVisible = value;
                this.OnPropertyChanged(nameof(this.IsVisible));
                this.OnPropertyChanged("IsAvailable");
            }
        }

        public string IconKey
        {
            get => this.m_IconKey;
            set
            {
                this.m_IconKey = value;
                this.OnPropertyChanged("IsAvailable");
            }
        }

        #endregion
    }
}
