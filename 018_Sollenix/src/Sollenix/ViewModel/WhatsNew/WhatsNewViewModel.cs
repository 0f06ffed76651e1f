/*
 * Supplies a what's-new dialog with a header built from a resource template and the shown
 * application version, two news blocks, and an OK command. Each news block getter builds a new
 * NewsBlockUI on every read and picks its screenshot by the current color theme. Only the OK
 * command is cached: it is created once, on first access, and then reused. Running it calls Ok,
 * which hands control to App.ShowInnerDialogView.
 */
namespace Sollenix.ViewModel.WhatsNew
{
    using System.Runtime.CompilerServices;
    using System.Windows.Input;

    using SolleNix.Utils.Wpf;

    using Sollenix.Commons.Application;
    using Sollenix.Global;
    using Sollenix.UI;
    using Sollenix.UI.Command;
    using Sollenix.UI.Properties;

    /// <summary>
    /// The what's new view model.
    /// </summary>
    public class WhatsNewViewModel : ViewModelBase
    {
        #region Constants and Fields

        /// <summary>
        /// The ok command.
        /// </summary>
        private ICommand okCommand;

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public override string DisplayName { [MethodImpl(MethodImplOptions.NoInlining)] get => "WhatsNewDialog"; }

        /// <summary>
        /// Gets the what's new content header.
        /// </summary>
        public string WhatsNewContentHeader { [MethodImpl(MethodImplOptions.NoInlining)] get => string.Format(Resources.WhatsNewContentHeaderTemplate, ApplicationUtils.ShownVersion); }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        public ICommand OkCommand => this.okCommand ?? (this.okCommand = new DelegateCommand(this.Ok));

        /// <summary>
        /// Gets NewsBlock01.
        /// </summary>
        public NewsBlockUI NewsBlock01
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only theme id 1 selects the dark screenshot. Any other value, such as 0, falls
                // back to "screen_dns.png", which gives the path
                // "../../Resources/WhatsNew/screen_dns.png".
                var resourceName = UserPreferences.ColorThemeId == 1 ? "screen_dns_dark.png" : "screen_dns.png";
                // Because a new instance is built per read, a theme change shows up on the next
                // binding read. The single text action opens the DNS providers forward link in a
                // browser.
                var newsBlock = new NewsBlockUI
                {
                    SubHeaderText = Resources.NewsBlock01SubHeaderText,
                    MainImageSource = @"../../Resources/WhatsNew/DNS.png",
                    MainImageHeight = 24d,
                    MainText = new FormattedTextViewModel(
                    Resources.NewsBlock01MainText,
                    new[] { new TextActionMap(actionHandler: () => { App.OpenBrowser(Settings.ForwardLinks.DnsProvidersWhatsNew, null); }) }),
                    ButtonText = null,
                    ButtonLink = null,
                    ButtonImageSource = @"../../Resources/WhatsNew/" + resourceName,
                    ButtonImageHeight = 284d,
                };

                return newsBlock;
            }
        }

        /// <summary>
        /// Gets NewsBlock02.
        /// </summary>
        public NewsBlockUI NewsBlock02
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same theme rule as NewsBlock01: id 1 gives "screen_tracking_dark.png", and every
                // other id gives the light image.
                var resourceName = UserPreferences.ColorThemeId == 1 ? "screen_tracking_dark.png" : "screen_tracking.png";
                // Unlike NewsBlock01, the main text gets null instead of an action array, so it
                // has no link handler. Its screenshot height is 266 rather than 284.
                var newsBlock = new NewsBlockUI
                {
                    SubHeaderText = Resources.NewsBlock02SubHeaderText,
                    MainImageSource = @"../../Resources/WhatsNew/tracker.png",
                    MainImageHeight = 24d,
                    MainText = new FormattedTextViewModel(Resources.NewsBlock02MainText, null),
                    ButtonText = null,
                    ButtonLink = null,
                    ButtonImageSource = @"../../Resources/WhatsNew/" + resourceName,
                    ButtonImageHeight = 266d,
                };

                return newsBlock;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the <see cref="okCommand"/> command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Ok()
        {
            // Passes null and true to App.ShowInnerDialogView, which is the whole effect of
            // pressing OK here.
            App.ShowInnerDialogView(null, true);
        }

        #endregion
    }
}
