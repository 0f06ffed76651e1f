/*
 * Promo offer page whose four check boxes read and write static flags on YandexPromoEngine, so the
 * choices live in the engine rather than in this object. Each time the page is shown, all four
 * flags are reset to true, and in quiet mode the navigator moves on at once.
 */
namespace Sollenix.Burn.ViewModels
{
    using System.Windows.Input;
    using Command;
    using Models;
    using Promo;

    public class YandexPromoViewModel : ViewModelBase
    {
        #region Fields

        private readonly INavigatorCallbacks m_NavigatorCallbacks;
        private int m_YandexSelectedElement;

        #endregion

        #region Constructors

        public YandexPromoViewModel(INavigatorCallbacks navigatorCallbacks)
        {
            // Set through the property, whose setter accepts 0 as the initial selection.
            this.YandexSelectedElement = 0;
            this.m_NavigatorCallbacks = navigatorCallbacks;
        }

        #endregion

        /// <inheritdocs />
        public override void OnShowView()
        {
            base.OnShowView();

            // Resetting on every show overwrites earlier choices if the user returns to this page.
            this.InstallBrowser = true;
            this.InstallElements = true;
            this.InstallManager = true;
            this.SetSearch = true;

            if (StartupFlags.Quiet)
            {
                // In quiet runs the page is skipped after the flags are set, so every offer stays
                // selected.
                this.m_NavigatorCallbacks.Next();
            }
        }

        #region Bindings

        #region Properties

        public int YandexSelectedElement
        {
            get { return this.m_YandexSelectedElement; }
            set
            {
                // An index of -1, which a WPF selector reports when nothing is selected, is
                // ignored and the previous index is kept.
                if (value == -1)
                {
                    return;
                }
                this.m_YandexSelectedElement = value;
                this.OnPropertyChanged("YandexSelectedElement");
            }
        }

        #endregion

        #region Commands

        public ICommand Next
        {
            get { return new DelegateCommand(this.m_NavigatorCallbacks.Next); }
        }

        #endregion

        #endregion

        /// <inheritdocs />
        public override string DisplayName
        {
            get { return string.Empty; }
        }

        #region Yandex promo interface

        public bool InstallElements
        {
            // Both the getter and setter use the static engine, so every instance of this page
            // shares one value.
            get { return YandexPromoEngine.InstallElements; }
            set
            {
                YandexPromoEngine.InstallElements = value;
                this.OnPropertyChanged("InstallElements");
            }
        }

        public bool InstallManager
        {
            get { return YandexPromoEngine.InstallManager; }
            set
            {
                YandexPromoEngine.InstallManager = value;
                this.OnPropertyChanged("InstallManager");
            }
        }

        public bool InstallBrowser
        {
            get { return YandexPromoEngine.InstallBrowser; }
            set
            {
                YandexPromoEngine.InstallBrowser = value;
                this.OnPropertyChanged("InstallBrowser");
            }
        }

        public bool SetSearch
        {
            get { return YandexPromoEngine.SetSearch; }
            set
            {
                YandexPromoEngine.SetSearch = value;
                this.OnPropertyChanged("SetSearch");
            }
        }

        #endregion
    }
}
