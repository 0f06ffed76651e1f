/*
 * Main window model that exposes the navigator's step list and active step and re-announces both
 * whenever the navigator raises any PropertyChanged, because the values are read straight from the
 * navigator rather than stored.
 */
namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Input;
    using Command;
    using Models;

    public class MainWindowViewModel : ViewModelBase
    {
        #region Fields

        private readonly Navigator m_Navigator;
        private readonly Action m_CloseInstallerCallback;

        #endregion

        #region Constructors

        public MainWindowViewModel(Navigator navigator, Action closeInstallerCallback)
        {
            this.m_Navigator = navigator;
            this.m_CloseInstallerCallback = closeInstallerCallback;
            this.m_Navigator.PropertyChanged += this.RefreshView;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Ignores which navigator property changed and always refreshes both bindings.
        /// </summary>
        private void RefreshView(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("ActiveStep");
            this.OnPropertyChanged("Steps");
        }

        #endregion

        #region Bindings

        public ICommand Cancel
        {
            get { return new DelegateCommand(this.m_Navigator.Cancel); }
        }

        public ICommand CloseInstaller
        {
            // Runs the callback supplied at construction, not a navigator method.
            get { return new DelegateCommand(this.m_CloseInstallerCallback); }
        }

        public List<ViewModelBase> Steps
        {
            get { return this.m_Navigator.Steps; }
        }

        public ViewModelBase ActiveStep
        {
            get { return this.m_Navigator.ActiveStep; }
        }

        #endregion

        /// <inheritdocs />
        public override string DisplayName
        {
            get { return string.Empty; }
        }
    }
}
