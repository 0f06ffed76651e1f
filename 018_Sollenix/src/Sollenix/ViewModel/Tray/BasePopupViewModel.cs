using System.Windows.Input;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// BasePopupViewModel class.
    /// This is base popup class with all base settings. It have properties: Content and two Commands. Uses to simply add some
    /// buttons or actions for socket errors.
    /// </summary>
    public class BasePopupViewModel : TrayPopupViewModel
    {
        // Title property
        private string m_Title = "Connection error";

        /// <summary>
        /// TrayPopupViewModel Title property override.
        /// </summary>
        public override string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                // Every setter raises its change notification so an open popup updates without
                // being rebuilt.
                OnPropertyChanged("Title");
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
            set
            {
                m_PopupType = value;
                OnPropertyChanged("PopupType");
            }
        }
        
        // PrimaryCommand property.
        private ICommand m_PrimaryCommand;

        /// <summary>
        /// PrimaryCommand property.
        /// </summary>
        public ICommand PrimaryCommand
        {
            get
            {
                // Null until a caller assigns a command; the view must cope with a missing button
                // action.
                return m_PrimaryCommand;
            }
            set
            {
                m_PrimaryCommand = value;
                OnPropertyChanged("PrimaryCommand");
            }
        }

        // PrimaryCommandText property.
        private string m_PrimaryCommandText;

        /// <summary>
        /// PrimaryCommandText string property.
        /// </summary>
        public string PrimaryCommandText
        {
            get
            {
                return m_PrimaryCommandText;
            }
            set
            {
                m_PrimaryCommandText = value;
                OnPropertyChanged("PrimaryCommandText");
            }
        }

        // SecondaryCommand property.
        private ICommand m_SecondaryCommand;

        /// <summary>
        /// SecondaryCommand property.
        /// </summary>
        public ICommand SecondaryCommand
        {
            get
            {
                return m_SecondaryCommand;
            }
            set
            {
                m_SecondaryCommand = value;
                OnPropertyChanged("SecondaryCommand");
            }
        }

        // SecondaryCommandText property.
        private string m_SecondaryCommandText;

        /// <summary>
        /// SecondaryCommandText string property.
        /// </summary>
        public string SecondaryCommandText
        {
            get
            {
                return m_SecondaryCommandText;
            }
            set
            {
                m_SecondaryCommandText = value;
                OnPropertyChanged("SecondaryCommandText");
            }
        }

        // Content string property
        private string m_Content;

        /// <summary>
        /// Content string property.
        /// </summary>
        public string Content
        {
            get
            {
                return m_Content;
            }
            set
            {
                m_Content = value;
                // Content is plain text set by the caller and shown as the popup body.
                OnPropertyChanged("Content");
            }
        }
    }
}
