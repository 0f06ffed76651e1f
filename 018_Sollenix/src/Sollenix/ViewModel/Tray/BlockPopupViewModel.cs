using System;
using System.Windows.Input;
using Sollenix.Commons.Network;
using Sollenix.Command;
using Sollenix.Ipc.Events;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// BlockPopupViewModel class
    /// Specific case of BasePopupViewModel. Uses to show message about blocked unsafe url.
    /// </summary>
    public class BlockPopupViewModel : TrayPopupViewModel
    {
        /// <summary>
        /// BlockPopupViewModel creator.
        /// </summary>
        /// <param name="serviceUnsafeRequestBlocked">Service unsage request blocked event object.</param>
        public BlockPopupViewModel(ServiceUnsafeRequestBlocked serviceUnsafeRequestBlocked)
        {
            // The popup keeps only the URL and the list name; the event object itself is not held.
            Url = serviceUnsafeRequestBlocked.RequestUrl;
            // Any list id other than 101 or 102 falls through to an unlocalized placeholder name.
            FilterName = GetSafebrowsingListNameById(serviceUnsafeRequestBlocked.ListId);
        }

        /// <summary>
        /// TrayPopupViewModel DisplayName property override.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // A null display name leaves any header bound to it empty for this popup.
                return null;
            }
        }

        // MoreCommand property
        private ICommand m_MoreCommand;

        /// <summary>
        /// MoreCommand property
        /// </summary>
        public ICommand MoreCommand
        {
            // The command is created lazily on first read and reused afterwards, so bindings
            // always get the same instance.
            get { return m_MoreCommand ?? (m_MoreCommand = new DelegateCommand(GoToMore)); }
        }

        // FalsePositiveCommand property
        private ICommand m_FalsePositiveCommand;

        /// <summary>
        /// FalsePositiveCommand property
        /// </summary>
        public ICommand FalsePositiveCommand
        {
            get { return m_FalsePositiveCommand ?? (m_FalsePositiveCommand = new DelegateCommand(FalsePositive)); }
        }

        // Implementation of 'More' action.
        private void GoToMore()
        {
            // Only the host goes into the report link, so the path and query of the blocked URL
            // never leave the machine.
            string host = UrlUtils.GetHost(Url);
            App.OpenBrowser(string.Format("http://site-report.example/site.html?domain={0}", host));
        }

        // Implementation of 'FalsePositive' action.
        private void FalsePositive()
        {
            string host = UrlUtils.GetHost(Url);
            // Same report page as the More action, with a flag asking for the false-positive form.
            App.OpenBrowser(string.Format("http://site-report.example/site.html?domain={0}&falsepositive=true", host));
        }

        // FilterName property.
        /// <summary>
        /// FilterName string property.
        /// </summary>
        public string FilterName { get; set; }

        // NeedAnimateMonster property
        /// <summary>
        /// NeedAnimateMonster bool property. Uses to declare time to animate monster picture.
        /// Monster will have very little chance to appear.
        /// </summary>
        public bool NeedAnimateMonster
        {
            get
            {
                // A new Random is seeded from the clock on each read, so reads in quick succession
                // can return the same result.
                var rnd = new Random();
                // Next(0, 100) yields 0 to 99.
                int hitPossibility = rnd.Next(0, 100);

                // Values 0 to 20 count as a hit, which is 21 of 100, so about a 21% chance per
                // read.
                return hitPossibility <= 20;
            }
        }

        // PopupType property
        private TrayPopupType m_PopupType = TrayPopupType.Critical;

        /// <summary>
        /// TrayPopupViewModel PopupType property override.
        /// </summary>
        public override TrayPopupType PopupType
        {
            get { return m_PopupType; }
            set { m_PopupType = value; }
        }

        // Title property
        private string m_Title = Resources.UnsafePopupThreatBlocked;

        /// <summary>
        /// TrayPopupViewModel Title property override.
        /// </summary>
        public override string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }
        
        /// <summary>
        /// Url uses to show host in popup and to open More page.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Return safebrowsing list localized name by id.
        /// </summary>
        /// <param name="filterId">Filter id.</param>
        /// <returns>Localized name of filter.</returns>
        public static string GetSafebrowsingListNameById(int filterId)
        {
            // Ids are mapped to localized resource names; add new lists here as well or they show
            // the placeholder.
            switch (filterId)
            {
                case 101:
                    return Resources.SollenixMalwareListName;
                case 102:
                    return Resources.SollenixPhishingListName;
                default:
                    return "Not_Localzied";
            }
        }
    }
}
