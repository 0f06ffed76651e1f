using System;
using System.Collections.Generic;
using System.Windows.Input;
using Sollenix.Command;

namespace Sollenix.ViewModel.Tray
{
    /// <summary>
    /// ListTrayPopupViewModels
    /// </summary>
    public class ListTrayPopupViewModels : ViewModelBase
    {
        private readonly Action m_ViewChangeAction;
        /// <summary>
        /// Holds notices queued since the popup opened; emptied when it closes.
        /// </summary>
        private readonly List<TrayPopupViewModel> m_InnerModels = new List<TrayPopupViewModel>();

        /// <summary>
        /// ListTrayPopupViewModels
        /// </summary>
        /// <param name="viewChangeAction">Action with popup view changing</param>
        public ListTrayPopupViewModels(Action viewChangeAction)
        {
            m_ViewChangeAction = viewChangeAction;
        }

        /// <summary>
        /// Model changed event
        /// </summary>
        public event EventHandler CurrentModelChanged;

        // BackCommand property
        private ICommand m_BackCommand;
        
        /// <summary>
        /// BackCommand property
        /// </summary>
        public ICommand BackCommand
        {
            get { return m_BackCommand ?? (m_BackCommand = new DelegateCommand(Backward)); }
        }

        /// <summary>
        /// Count of popups
        /// </summary>
        public int Count
        {
            get { return m_InnerModels.Count; }
        }

        /// <summary>
        /// Info string of String.Format("{0} of {1}", CurrentIndex, Count)
        /// </summary>
        public string CountText
        {
            // CurrentIndex is zero-based, so it is shown as one higher: index 0 of 3 reads "1 of
            // 3".
            get { return string.Format("{0} of {1}", CurrentIndex + 1, Count); }
        }

        // Current popup index property
        private int m_CurrentIndex;

        /// <summary>
        /// Current popup index property
        /// </summary>
        public int CurrentIndex
        {
            get { return m_CurrentIndex; }

            set
            {
                m_CurrentIndex = value;
                // Throws if the index is outside the list; Add, Backward and Forward keep it in
                // range.
                PopupView = m_InnerModels[m_CurrentIndex];
                // The view is swapped before notifying, so bindings read the new PopupView.
                m_ViewChangeAction.Invoke();
                // An empty property name tells bindings that all properties changed.
                OnPropertyChanged(string.Empty);
                OnCurrentModelChanged();
            }
        }

        /// <summary>
        /// Popup ViewModel view DisplayName override property
        /// </summary>
        public override string DisplayName
        {
            get { return "PopupDialog"; }
        }

        // ForwardCommand property
        private ICommand m_ForwardCommand;

        /// <summary>
        /// ForwardCommand property
        /// </summary>
        public ICommand ForwardCommand
        {
            get { return m_ForwardCommand ?? (m_ForwardCommand = new DelegateCommand(Forward)); }
        }

        /// <summary>
        /// NeedShowNavigatePanel bool property. Uses to declare time to show popup navigate panel.
        /// </summary>
        public bool NeedShowNavigatePanel
        {
            // The navigation panel appears only when two or more notices are queued.
            get { return Count > 1; }
        }

        /// <summary>
        /// PopupType get from PopupView.PopupType property
        /// </summary>
        public TrayPopupType PopupType
        {
            get
            {
                // Throws a null reference before the first Add, because PopupView is still unset.
                return PopupView.PopupType;
            }
        }

        /// <summary>
        /// PopupView property
        /// </summary>
        public TrayPopupViewModel PopupView { get; private set; }

        
        /// <summary>
        /// Add popup method
        /// </summary>
        /// <param name="balloonPopupViewModel"> Popup to add</param>
        public void Add(TrayPopupViewModel balloonPopupViewModel)
        {
            m_InnerModels.Add(balloonPopupViewModel);
            // Each new notice becomes the one shown, which also swaps the view.
            CurrentIndex = m_InnerModels.Count - 1;
        }


        /// <summary>
        /// OnPopupClosed event handler with reseting this objects params
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="eventArgs">EventArgs</param>
        public void OnPopupClosed(object sender, EventArgs eventArgs)
        {
            // PopupView is left as the last notice; only the list and index are reset.
            m_InnerModels.Clear();
            // Writes the field directly so the setter does not index into the now empty list.
            m_CurrentIndex = 0;
        }

        /// <summary>
        /// Method to choose previous popup if exist.
        /// </summary>
        private void Backward()
        {
            if (CurrentIndex != 0)
            {
                CurrentIndex -= 1;
            }
        }

        /// <summary>
        /// Method to choose next popup if exist.
        /// </summary>
        private void Forward()
        {
            if (m_InnerModels.Count > CurrentIndex + 1)
            {
                CurrentIndex += 1;
            }
        }

        /// <summary>
        /// OnCurrentModelChanged event
        /// </summary>
        private void OnCurrentModelChanged()
        {
            var handler = CurrentModelChanged;

            if (handler != null)
            {
                // Raised with null event args.
                handler(this, null);
            }
        }
    }
}
