/*
 * Menu entry holding a title, a display name that falls back to the title, and a view model
 * created by the factory on the first read of Instance.
 */
namespace Sollenix.ViewModel
{
    using SolleNix.Utils.UI.Wpf;

    using System;

    public class MenuItemViewModel<T> where T : ViewModelBase
    {        
        private readonly string m_Title;
        
        private readonly string m_DisplayName;

        private T m_Instance;

        public MenuItemViewModel(Func<T> factory, string title, string displayName = null)
        {
            this.m_Title = title;
            this.Factory = factory;
            this.m_DisplayName = displayName ?? title;
        }

        private Func<T> Factory { get; set; }

        public string Title => this.m_Title;

        public string DisplayName => this.m_DisplayName;

        public T Instance
        {
            get => this.m_Instance ?? (this.m_Instance = Factory.Invoke());
            // Assigning null makes the next read call the factory again.
            set => this.m_Instance = value;
        }
    }
}
