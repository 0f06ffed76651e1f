/*
 * Holds one filter subscription's identity and display data. Only IsEnabled calls
 * OnPropertyChanged when set, so changes to the other properties reach a bound view only if it
 * reads them again.
 */
namespace Sollenix.UI.Model
{
    #region

    using System;
    using SolleNix.Utils.Wpf;
    using Commons.Model.AdBlocker;

    #endregion

    public class FilterInstallationInfoUI : AbstractEditableObject
    {
        #region Public Proprties

        private bool m_IsEnabled;

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                m_IsEnabled = value;
                // This runs on every set, even when the new value equals the old one, because no
                // comparison comes before it.
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        #endregion

        public int DisplayNumber { get; set; }

        public int FilterId { get; set; }

        public string Name { get; set; }

        public bool IsRecommended { get; set; }

        public FilterSubscriptionGroupUI FilterSubscriptionGroup { get; set; }

        public string Description { get; set; }

        public string Homepage { get; set; }

        public FilterSubscriptionType Type { get; set; }
    }
}
