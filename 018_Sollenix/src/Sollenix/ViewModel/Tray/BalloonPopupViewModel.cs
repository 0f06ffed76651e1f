using System.Collections.Generic;
using System.Linq;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// The "balloon popup" view model.
    /// </summary>
    public class BalloonPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Field for <see cref="Caption"/>
        /// </summary>
        private string _caption;

        /// <summary>
        /// Field for <see cref="Message"/>
        /// </summary>
        private string _message;

        /// <summary>
        /// Field for <see cref="NotificationText"/>
        /// </summary>
        private string _notificationText;

        /// <summary>
        /// Field for <see cref="IsNotificationColorRed"/>
        /// </summary>
        private bool _isNotificationColorRed;

        /// <summary>
        /// Field for <see cref="IsNotificationColorGreen"/>
        /// </summary>
        private bool _isNotificationColorGreen;

        /// <summary>
        /// Field for <see cref="IsNotificationColorYellow"/>
        /// </summary>
        private bool _isNotificationColorYellow;

        /// <summary>
        /// Field for <see cref="Icon"/>
        /// </summary>
        private BalloonIcon _icon;

        /// <summary>
        /// Field for <see cref="PopupCommands"/>
        /// </summary>
        private List<BalloonPopupCommand> _popupCommands;

        /// <summary>
        /// Field for <see cref="HasSelectorText"/>
        /// </summary>
        private bool _hasSelectorText;

        /// <summary>
        /// Gets or sets caption of popup
        /// </summary>
        public string Caption
        {
            // These setters raise no change notification, so bindings see new values only when a
            // caller raises PropertyChanged, as ListBalloonPopupViewModel does after it copies a
            // popup in.
            get => _caption;
            set => _caption = value;
        }

        /// <summary>
        /// Gets or sets message of popup
        /// </summary>
        public string Message
        {
            get => _message;
            set => _message = value;
        }

        /// <summary>
        /// Gets or sets notification text
        /// </summary>
        public string NotificationText
        {
            get => _notificationText;
            set => _notificationText = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this notification has red color.
        /// </summary>
        public bool IsNotificationColorRed
        {
            // Only the red flag is read by the list view model and by Clone; green and yellow stay
            // on the instance where they were set.
            get => _isNotificationColorRed;
            set => _isNotificationColorRed = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this notification has green color.
        /// </summary>
        public bool IsNotificationColorGreen
        {
            get => _isNotificationColorGreen;
            set => _isNotificationColorGreen = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this notification has yellow color.
        /// </summary>
        public bool IsNotificationColorYellow
        {
            get => _isNotificationColorYellow;
            set => _isNotificationColorYellow = value;
        }

        /// <summary>
        /// Gets or sets icon of popup
        /// </summary>
        public BalloonIcon Icon
        {
            get => _icon;
            set => _icon = value;
        }

        /// <summary>
        /// Gets or sets popup commands
        /// </summary>
        public List<BalloonPopupCommand> PopupCommands
        {
            // HasCommands treats a null list the same as an empty one, so null is allowed here;
            // Clone needs a non-null list.
            get => _popupCommands;
            set => _popupCommands = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this popup has selector text.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this popup has selector text; otherwise, <c>false</c>.
        /// </value>
        public bool HasSelectorText
        {
            get => _hasSelectorText;
            set => _hasSelectorText = value;
        }

        /// <summary>
        /// Gets a value indicating whether this popup has commands.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has commands; otherwise, <c>false</c>.
        /// </value>
        public bool HasCommands => PopupCommands != null && PopupCommands.Count > 0;

        /// <summary>
        /// Gets a value indicating whether this notification has notificaiton text
        /// </summary>
        public bool HasNotificationText => !string.IsNullOrEmpty(NotificationText);

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public override string DisplayName => @"BalloonPopupDisplayName";
        
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public BalloonPopupViewModel Clone()
        {
            // PopupCommands must not be null here, or Select throws; each command is cloned, so
            // the copy's list can change apart from this one's.
            var popup = new BalloonPopupViewModel
            {
                Caption = Caption,
                Message = Message,
                Icon = Icon,
                IsNotificationColorRed = IsNotificationColorRed,
                NotificationText = NotificationText,
                PopupCommands = PopupCommands.Select(e => (BalloonPopupCommand)e.Clone()).ToList()
            };
            // The copy gets its own command list but shares the caption, message and text strings
            // and the icon value.
            return popup;
        }
    }
}
