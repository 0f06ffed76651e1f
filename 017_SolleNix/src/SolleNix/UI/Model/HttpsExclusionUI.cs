/*
 * Holds one domain entry and a deleted flag for binding in the UI, and notifies through its
 * inherited base class whenever either value actually changes.
 */
using SolleNix.Utils.Wpf;

namespace Sollenix.UI.Model
{
    public class HttpsExclusionUI : AbstractNotifyPropertyChanged
    {
        private string _domain;
        private bool _isDeleted;
 
        public HttpsExclusionUI()
        {
        }

        /// <summary>
        /// Assigns through the setters rather than the fields, so the change check applies: a null
        /// domain or a false flag matches the defaults and raises nothing.
        /// </summary>
        public HttpsExclusionUI(string domain, bool isDeleted)
        {
            Domain = domain;
            IsDeleted = isDeleted;
        }

        #region Public properties

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (value != _isDeleted)
                {
                    _isDeleted = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Domain
        {
            get { return _domain; }
            set
            {
                if (value != _domain)
                {
                    _domain = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion // Public properties
    }
}
