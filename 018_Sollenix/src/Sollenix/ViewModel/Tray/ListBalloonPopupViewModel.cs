using System;
using System.Collections.Generic;
using System.Windows.Input;
using Sollenix.Command;
using Sollenix.UI.Properties;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// The list of balloon popups.
    /// </summary>
    public class ListBalloonPopupViewModel : BalloonPopupViewModel
    {
        /// <summary>
        /// Field that stores <see cref="BalloonPopupViewModel"/> 's collection
        /// </summary>
        private readonly List<BalloonPopupViewModel> _collection;

        /// <summary>
        /// Field for <see cref="BackCommand"/>
        /// </summary>
        private ICommand _backCommand;

        /// <summary>
        /// Field for <see cref="ForwardCommand"/>
        /// </summary>
        private ICommand _forwardCommand;

        /// <summary>
        /// Field for <see cref="CurrentIndex"/>
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Adds the specified balloon popup view model in the collection.
        /// </summary>
        /// <param name="balloonPopupViewModel">The balloon popup view model.</param>
        public void Add(BalloonPopupViewModel balloonPopupViewModel)
        {
            // Each added popup becomes the shown one, so the newest balloon is always on screen;
            // after three adds, CurrentIndex is 2.
            _collection.Add(balloonPopupViewModel);
            CurrentIndex = _collection.Count - 1;
        }

        /// <summary>
        /// Gets or sets the index of current displayed notification.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">CurrentIndex is out of range.</exception>
        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                // The field is stored before the lookup, so a value outside 0 to Count-1 throws
                // but leaves the index changed.
                _currentIndex = value;
                var popup = _collection[_currentIndex];
                HasSelectorText = popup.HasSelectorText;
                Caption = popup.Caption;
                Message = popup.Message;
                Icon = popup.Icon;
                IsNotificationColorRed = popup.IsNotificationColorRed;
                NotificationText = popup.NotificationText;
                // The list is shared with the queued popup, not copied, so changes to either show
                // in both.
                PopupCommands = popup.PopupCommands;
                // An empty property name tells WPF that every property changed, which covers the
                // copied fields, HasCommands, HasNotificationText and SelectorText at once.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Gets the number of notification in the collection.
        /// </summary>
        public int Count => _collection.Count;

        /// <summary>
        /// Back button type of the notification.
        /// </summary>
        public ICommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(Backward));

        /// <summary>
        /// Forward button type of the notification.
        /// </summary>
        public ICommand ForwardCommand => _forwardCommand ?? (_forwardCommand = new DelegateCommand(Forward));

        /// <summary>
        /// Forward action.
        /// </summary>
        public void Forward()
        {
            // With three popups, index 2 fails 3 > 3, so Forward stops at the last popup.
            if (_collection.Count > CurrentIndex + 1)
            {
                CurrentIndex++;
            }
        }

        /// <summary>
        /// Backward action.
        /// </summary>
        public void Backward()
        {
            // Backward stops at the first popup, so the index never goes below zero.
            if (CurrentIndex != 0)
            {
                CurrentIndex--;
            }
        }

        /// <summary>
        /// Called when popup closed; clears the collection and resets the index.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void OnPopupClosed(object sender, EventArgs eventArgs)
        {
            // The field is reset directly because the setter would index the now empty list and
            // throw; the fields copied from the last popup keep their values.
            _collection.Clear();
            _currentIndex = 0;
        }

        /// <summary>
        /// Gets selector text
        /// </summary>
        public string SelectorText => string.Format(UI.Properties.Resources.UnsafeRequestSelectorText, CurrentIndex + 1, Count);
    }
}
